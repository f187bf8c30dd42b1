/*
 * Shares one SmartThreadPool among three groups that cap concurrent work items at 8 for web calls,
 * 4 for downloads and 2 for background jobs.
 */
using Amib.Threading;

namespace Tutor.Foundation.ThreadManager
{
    public static class SmartThreadPoolManager
    {
        public static SmartThreadPool SharedPool { get; } = new SmartThreadPool();
        public static IWorkItemsGroup HttpApiWorkItemGroup { get; } = SharedPool.CreateWorkItemsGroup(8);
        public static IWorkItemsGroup HttpDownloadItemGroup { get; } = SharedPool.CreateWorkItemsGroup(4);
        public static IWorkItemsGroup BackgroundWorkItemGroup { get; } = SharedPool.CreateWorkItemsGroup(2);
    }
}
