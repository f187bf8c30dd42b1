/*
 * Checks, off the UI thread, the free space of the disk that holds the client's caches and calls
 * DiskSpaceLackHandler when it is below the minimum.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Tutor.Foundation.File.Simple;
using Tutor.Logic.Agent;

namespace Tutor.Student.Agent
{
    public class DiskSpaceCheckingAgent : BaseAgent
    {
        // The least room the caches and logs need.
        private const long MinFreeBytes = 100L * 1024 * 1024;

        public Action DiskSpaceLackHandler { get; set; }

        public override void StartAgent()
        {
            Task.Run(() =>
            {
                if (IsDiskSpaceLack())
                {
                    DiskSpaceLackHandler?.Invoke();
                }
            });
        }

        private static bool IsDiskSpaceLack()
        {
            var root = Path.GetPathRoot(Path.GetFullPath(FileHelper.GetCacheFolder()));
            return new DriveInfo(root).AvailableFreeSpace < MinFreeBytes;
        }
    }
}
