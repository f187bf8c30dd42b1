/*
 * A small-class live page as its view model sees it: it shows loading, toasts and message boxes.
 */
using Tutor.Foundation.Service;

namespace Tutor.Student.MVVM.Interface
{
    public interface ISmallLivePage : ILoadingService, IMessageBoxService, IToastService
    {
    }
}
