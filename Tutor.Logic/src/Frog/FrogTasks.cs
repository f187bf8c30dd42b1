/*
 * Holds the background tasks started by AddFrogItem so that pending work can be awaited at
 * shutdown; every access to the set is locked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Tutor.Logic.Frog
{
    public static class FrogTasks
    {
        private static HashSet<Task> Tasks { get; set; } = new HashSet<Task>();
        private static object locker = new object();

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
                Tasks.RemoveWhere(t => t.Status == TaskStatus.RanToCompletion);
            }
        }

        /// <summary>
        /// Snapshots the unfinished tasks under the lock and waits on them outside it, for at most
        /// 5000 ms, so tasks still running can reach Add or Cleanup.
        /// </summary>
        public static void WaitOnExit()
        {
            Task[] tasks;
            lock (locker)
            {
                tasks = Tasks.Where(t => t.Status == TaskStatus.Running || t.Status == TaskStatus.WaitingToRun || t.Status == TaskStatus.WaitingForActivation || t.Status == TaskStatus.Created).ToArray();
            }
            Task.WaitAll(tasks, 5000);
        }
    }
}
