/*
 * Single ClearAllWorkItem call shared by both thread pool interfaces.
 */
namespace Tutor.Foundation.ThreadManager.Interface
{
    using System.Runtime.CompilerServices;

    public interface IWorkItemClearable
    {
        void ClearAllWorkItem();
    }
}
