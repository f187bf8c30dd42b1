/*
 * Service with a single asynchronous call that updates the UI.
 */
using System.Threading.Tasks;

namespace Tutor.Student.MVVM.View
{
    public interface IUpdateUIService
    {
        Task UpdateUIAsync();
    }
}
