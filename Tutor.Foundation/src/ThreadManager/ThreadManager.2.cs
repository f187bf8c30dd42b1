/*
 * Keeps a list of registered threads, each with a callback that asks it to stop and a handle it
 * signals once stopped. StopAll detaches the list under the lock, asks every thread to stop, then
 * waits a bounded time for their stopped handles.
 */
using System;

using System.Collections.Generic;

using System.Linq;

using System.Threading;

using System.Threading.Tasks;



namespace Tutor.Foundation.ThreadManager

{

  class ThreadManager

  {

    private const int DefaultTimeoutStoppingThreadInMilliSeconds = 2000;

    private readonly object _lock = new object();

    private List<Tuple<Thread, Action, WaitHandle>> threads = new List<Tuple<Thread, Action, WaitHandle>>();



    public bool RegisterThread(Thread thread, Action setStopFlag, WaitHandle threadStoppedEvent)

    {

      if (thread == null)

        throw new ArgumentNullException("thread");

      lock (this._lock)

      {

        // A null list means StopAll has already run, so late registrations are refused by
        // returning false.
        if (this.threads == null)

          return false;

        this.threads.Add(new Tuple<Thread, Action, WaitHandle>(thread, setStopFlag, threadStoppedEvent));

        return true;

      }

    }



    public void StopAll()

    {

      List<Tuple<Thread, Action, WaitHandle>> threads = null;

      lock (this._lock)

      {

        threads = this.threads;

        // Clearing the field makes every later RegisterThread call return false.
        Interlocked.Exchange<List<Tuple<Thread, Action, WaitHandle>>>(ref this.threads, (List<Tuple<Thread, Action, WaitHandle>>) null);

      }

      if (threads == null || !threads.Any<Tuple<Thread, Action, WaitHandle>>())

        return;

      // All stop flags are set before any waiting, so threads shut down in parallel rather than
      // one after another.
      foreach (Tuple<Thread, Action, WaitHandle> tuple in threads)

        tuple.Item2();

      Task[] tasks = new Task[threads.Count];

      int index = 0;

      threads.ForEach((Action<Tuple<Thread, Action, WaitHandle>>) (thread => tasks[index++] = Task.Factory.StartNew<bool>(new Func<bool>(thread.Item3.WaitOne))));

      // The 2000 ms limit covers all threads together; threads still running after it are left as
      // they are.
      Task.WaitAll(tasks, DefaultTimeoutStoppingThreadInMilliSeconds);

    }

  }

}
