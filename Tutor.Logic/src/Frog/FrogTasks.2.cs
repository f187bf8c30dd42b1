/*
 * Holds a shared set of tasks so that shutdown can wait for the unfinished ones. Add, Remove and
 * Cleanup change the set under one lock. WaitOnExit copies the pending tasks under that lock and
 * then waits outside it, so those tasks can still call Remove while it waits.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Tutor.Logic.Frog
{
    public static class FrogTasks
    {
        public static void Add(Task t)
        {
            lock (locker)
            {
                Tasks.Add(t);
            }
        }

        public static void Remove(Task t)
        {
            lock (locker)
            {
                Tasks.Remove(t);
            }
        }

        public static void Cleanup()
        {
            lock (locker)
            {
                // Faulted and canceled tasks stay in the set; only tasks that ran to completion
                // are dropped.
                Tasks.RemoveWhere(t => t.Status == TaskStatus.RanToCompletion);
            }
        }

        public static void WaitOnExit()
        {
            IEnumerable<Task> runningTasks;
            lock (locker)
            {
                runningTasks = (from t in Tasks
                    where t.Status == TaskStatus.Running ||
                          t.Status == TaskStatus.WaitingToRun ||
                          t.Status == TaskStatus.WaitingForActivation ||
                          t.Status == TaskStatus.Created
                    select t).ToArray();
            }
            // Waits at most 5000 ms and ignores the returned bool, so exit goes on after a
            // timeout.
            Task.WaitAll(runningTasks.ToArray(), 5000);
        }

        private static HashSet<Task> Tasks { get; set; } = new HashSet<Task>();
        static object locker = new object();
    }
}
