/*
 * Queues the web apps of a keynote's app-box sections for download on the episode resource pool.
 * H5UnzipLock is shared by every web-app item, so only one archive is unpacked at a time.
 */
using System.Linq;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.ThreadManager;
using Tutor.Logic.ThreadManager;

namespace Tutor.Logic.Pdf
{
    public class WebAppAgent
    {
        public static readonly object H5UnzipLock = new object();

        public void DownloadAppsWithKeynoteInfo(IKeynoteInfoProto keynoteInfo)
        {
            var appBoxInfos = keynoteInfo?.SectionCopy.OfType<IAppBoxInfo>().Where(x => !string.IsNullOrWhiteSpace(x.AppUrl));
            foreach (var appBoxInfo in appBoxInfos ?? Enumerable.Empty<IAppBoxInfo>())
            {
                TierThreadPoolManager.EpisodeResourceTierThreadPool.QueueWorkItem(
                    new WebAppZipDownloadWorkItem(appBoxInfo, EpisodeResourcePriority.Keynote)
                    {
                        UnzipLock = H5UnzipLock
                    });
            }
        }
    }
}
