/*
 * Answers two single-instance questions: whether a process with a given name is running, and
 * whether a named mutex already exists elsewhere.
 */
using System.Diagnostics;
using System.Threading;

namespace Tutor.Foundation.Util
{
    public class ProcessHelper
    {
        /// <summary>
        ///     Check if target process running.
        /// </summary>
        /// <param name="name">Without .exe.</param>
        public static bool IsProcessRunning(string name)
        {
            return Process.GetProcessesByName(name).Length > 0;
        }

        /// <summary>
        ///     if mutex check faild , dispose it.
        /// </summary>
        public static bool MutexExisted(string mutexName)
        {
            bool mutexCreated;
            // Creating the mutex unowned only probes the name. When this call created it, no other
            // holder existed, so it is disposed again and false is returned; when it already
            // existed, true is returned.
            var m = new Mutex(false, mutexName, out mutexCreated);
            if (mutexCreated)
                m.Dispose();

            return !mutexCreated;
        }
    }
}
