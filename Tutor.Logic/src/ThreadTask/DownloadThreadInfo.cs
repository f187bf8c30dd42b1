/*
 * Runs one background thread that takes download tasks from a queue, one at a time. If a task may
 * execute, the thread runs it and waits for it. Once the task's checksum is right, queued tasks
 * with the same id are removed. The elapsed counter difference is added to SpanTime, and the task
 * is disposed. The loop ends when dequeuing gives null or an item that is not a
 * KeynoteDownloadTask, and the thread then disposes and clears the queue.
 */
using Tutor.Foundation.Thread;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using System.Threading;

namespace Tutor.Logic.ThreadTask
{
    public class DownloadThreadInfo : ThreadInfo
    {
        public DownloadThreadInfo()
        {
            SpanTime = 0;
            TaskQueue = new SafetyQueue<IQueuedTask>();
            // The thread gets its ThreadInfo as the start argument, and it exits at once unless
            // that argument is a ThreadInfo with a queue.
            Thread = new Thread((me) =>
            {
                ThreadInfo myThreadInfo = me as ThreadInfo;
                if (myThreadInfo == null || myThreadInfo.TaskQueue == null)
                    return;
                try
                {
                    while (true)
                    {
                        // An exception from one task is logged here and the loop goes on to
                        // dequeue the next task.
                        try
                        {
                            KeynoteDownloadTask currentTask =
                                myThreadInfo.TaskQueue.DequeueTask(new KeynoteDownloadTask(), -1) as KeynoteDownloadTask;
                            if (currentTask == null)
                                break;

                            var start = Kernel32Api.GetPerformanceCounter();

                            if (currentTask.CanBeExecuted == true)
                            {
                                currentTask.Run();
                                currentTask.Wait();
                            }

                            // This check runs whether or not the task was executed above.
                            if (currentTask.IsCheckSumRight == true)
                            {
                                myThreadInfo.TaskQueue.RemoveDuplicatedTasks(currentTask.UniqueId);
                            }
                            SpanTime += Kernel32Api.GetPerformanceCounter() - start;

                            currentTask.Dispose();
                          
                        }
                        catch (System.Exception e)
                        {
                            CommonLogger.Error("Dispose  -exception: {0}, stack: {1}", e.Message, e.StackTrace, e.InnerException?.Message);
                        }
                    }
                    // The queue is only disposed after the loop breaks; an exception caught by the
                    // inner handler never reaches this point.
                    myThreadInfo.TaskQueue.Dispose();
                    myThreadInfo.TaskQueue = null;
                }
                catch (System.Exception e)
                {
                    CommonLogger.Error("Dispose  -exception: {0}, stack: {1}", e.Message,e.StackTrace, e.InnerException?.Message);
                }
            })
            { IsBackground = true };
        }
    }
}
