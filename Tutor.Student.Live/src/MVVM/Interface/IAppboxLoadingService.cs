/*
 * Contract for showing and hiding a loading indicator for the app box.
 */
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Student.MVVM.Interface
{
    public interface IAppboxLoadingService
    {
        void ShowAppboxLoading();

        void HideAppBoxLoading();
    }
}
