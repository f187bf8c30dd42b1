/*
 * A tiered work item that downloads one file with a FileDownloader. Pause cancels the running
 * download until Restore, while a cancel from the pool only stops the current run. The actions
 * given to CompleteWith run once the download ends with any result other than a cancellation.
 */
using System;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.ThreadManager.Interface;

namespace Tutor.Logic.Download
{
    public class FileDownloadWorkItem : TierWorkItemBase<Tier>
    {
        private readonly FileDownloader _downloader;
        private readonly int _timeout;
        private Action<DownloadResult> _completeActions;
        private volatile bool _paused;

        public FileDownloadWorkItem(string url, string fileName, int timeout, Tier tier) : base(fileName)
        {
            _downloader = new FileDownloader(url, fileName);
            _timeout = timeout;
            Tier = tier;
        }

        public FileDownloadWorkItem CompleteWith(Action<DownloadResult> completeAction)
        {
            _completeActions += completeAction;
            return this;
        }

        public void Pause()
        {
            _paused = true;
            _downloader.Cancel();
        }

        public void Restore()
        {
            _paused = false;
            _downloader.Restore();
        }

        protected override void DoWork()
        {
            // A cancel from the pool (not a Pause) is cleared, since the pool requeues the item.
            if (!_paused)
            {
                _downloader.Restore();
            }
            var result = _downloader.DownloadAsync(_timeout).GetAwaiter().GetResult();
            if (result != DownloadResult.Canceled)
            {
                _completeActions?.Invoke(result);
            }
        }

        protected override void DoCancel()
        {
            _downloader.Cancel();
        }
    }
}
