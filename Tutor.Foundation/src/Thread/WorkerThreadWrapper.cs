/*
 * Owns one worker thread, started at construction with the given name, apartment state and
 * background flag, that runs queued actions one at a time in the order added. RunActionSynchronously
 * blocks the caller until its action has run there and passes on what it threw. Dispose lets the
 * thread finish the actions already queued and then end.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Tutor.Foundation.Thread
{
    public class WorkerThreadWrapper : IDisposable
    {
        private readonly BlockingCollection<Action> _actions = new BlockingCollection<Action>();
        private readonly System.Threading.Thread _thread;

        public WorkerThreadWrapper(string name, ApartmentState apartmentState, bool isBackground)
        {
            _thread = new System.Threading.Thread(() =>
            {
                foreach (var action in _actions.GetConsumingEnumerable())
                {
                    action();
                }
            })
            {
                Name = name,
                IsBackground = isBackground
            };
            _thread.SetApartmentState(apartmentState);
            _thread.Start();
        }

        public void RunActionSynchronously(Action action)
        {
            if (System.Threading.Thread.CurrentThread == _thread)
            {
                action();
                return;
            }

            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                _actions.Add(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            error?.Throw();
        }

        public void Dispose()
        {
            _actions.CompleteAdding();
        }
    }
}
