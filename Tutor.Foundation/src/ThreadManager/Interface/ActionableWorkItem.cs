/*
 * Wraps a delegate as an IActionable. Run invokes it on the calling thread, so a null action
 * throws there.
 */
using System;

namespace Tutor.Foundation.ThreadManager.Interface
{
    public class ActionableWorkItem : IActionable
    {
        private readonly Action _workItem;

        public ActionableWorkItem(Action workitem)
        {
            _workItem = workitem;
        }

        /// <summary>
        /// Start to work
        /// </summary>
        public void Run()
        {
            _workItem();
        }
    }
}
