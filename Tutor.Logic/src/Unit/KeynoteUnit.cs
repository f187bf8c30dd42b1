/*
 * Downloads the PDF for each keynote resource of an episode and forwards each download result
 * under this unit's id. Enter passes args, the resource list, and extra, a list of strings, to
 * DownloadKeynote. DownloadKeynote queues one KeynoteDownloadTask for each item whose ResourceId
 * is not blank. Servers must be set beforehand, because it is handed to every task.
 */
#region

using System.Collections.Generic;
using Tutor.Foundation.json;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.URL;

#endregion

namespace Tutor.Logic.Unit
{
    public class KeynoteUnit : BaseLogicUnit
    {
        public ServerItem[] Servers { get; set; }

        protected override void DisposeResource()
        {
        }

        public KeynoteUnit()
        {
            UnitId = UnitId.KeynoteUnit;
        }

        public override void Enter(object args, object extra)
        {
            DownloadKeynote(args, extra);
        }

        public override void Leave(object args)
        {
            DisposeResource();
        }

        private void DownloadKeynote(object args, object extra)
        {
            var keynoteList = args as IEnumerable<KeynoteResourceItem>;

            Logger.CommonLogger.Info(Logger.Formatter2, "logic", "download keynote");

            int threadId = -1;
            var testFlag = extra as List<string>;
            // extra[0] is the episode id as an integer, and extra[1] is bool text that bool.Parse
            // accepts, such as "true".
            int episodeId = int.Parse(testFlag[0]);
            bool toHead = bool.Parse(testFlag[1]);
            foreach (var keynoteResourceItem in keynoteList)
            {
                // threadId starts at -1, and the id each queued task returns is passed to the next
                // one; blank items hand it back unchanged.
                threadId = DownloadOnePdf(keynoteResourceItem, threadId, episodeId, toHead);
            }
        }
        /// <summary>
        /// download one pdf file
        /// </summary>
        protected int DownloadOnePdf(KeynoteResourceItem item, int threadId, int episodeId, bool toHead)
        {
            if (string.IsNullOrWhiteSpace(item.ResourceId))
            {
                return threadId;

            }
            threadId = KeynoteDownloadTask.QueueOneTask(Servers, episodeId, item,
                threadId, toHead, OnDownloadComplete, OnDownError);
            return threadId;
        }

        private void OnDownError(BaseMessage message)
        {
            ErrorHandler?.Invoke(new UnitErrorMessage(){UnitId = UnitId});
        }

        private void OnDownloadComplete(BaseMessage message)
        {
            if (CompleteHandler != null)
            {
                // The incoming message object itself is restamped with this unit's id and
                // forwarded.
                message.UnitId = UnitId;
                CompleteHandler(message);
            }
        }
    }
}
