/*
 * Asks the server for checksums of an episode's keynote resources and keeps the returned list of
 * KeynoteResourceItem. Enter reads the episode id from extra and starts a Task over args, which
 * holds the resource ids. The non-blank ids are joined into one comma list for a single HTTP GET.
 * An OK reply is parsed into a list stored under KeynoteCheckSumReceipt, and then CompleteHandler
 * gets a bare HttpMessage. When no id is left after filtering, CompleteHandler gets an OK
 * HttpMessage at once, no request is made and nothing is stored.
 */
#region

using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.json;
using Tutor.Foundation.Thread;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.URL;

#endregion

namespace Tutor.Logic.Unit
{
    public class KeynoteCheckSumUnit : BaseLogicUnit
    {
        /// <summary>
        /// Read once from a performance counter when the type is initialized; this number is the
        /// InterStorage key for the checksum list.
        /// </summary>
        public static readonly long KeynoteCheckSumReceipt = Kernel32Api.GetPerformanceCounter();

        private int _episodeId;

        private Task _task;

        protected override void DisposeResource()
        {
            SafeDisposer<Task>.DisposeMe(_task);
        }

        public KeynoteCheckSumUnit()
        {
            UnitId = UnitId.KeynoteCheckSumUnit;
        }


        public override void Enter(object args, object extra)
        {
            // extra must print as an integer, and args must be an enumerable of strings for the
            // Task to iterate.
            _episodeId = int.Parse(extra.ToString());
            _task = Task.Factory.StartNew(GetKeynoteChecksum, args);
        }

        public override void Leave(object args)
        {
            DisposeResource();
        }

        private void GetKeynoteChecksum(object args)
        {
            var resourceIds = args as IEnumerable<string>;
            Logger.CommonLogger.Info(Logger.Formatter2, "logic", "get checksum");

            StringBuilder builder = new StringBuilder();
            foreach (var resourceId in resourceIds)
            {
                if (!string.IsNullOrWhiteSpace(resourceId))
                {
                    // Each kept id is followed by a comma, so {"a", " ", "b"} gives "a,b,", and
                    // the trailing comma is sent as is.
                    builder.Append(resourceId);
                    builder.Append(',');
                }
            }

            // With no usable id, success is reported straight away and nothing is stored under the
            // receipt.
            if (builder.ToString().Length == 0)
            {
                CompleteHandler?.Invoke(new HttpMessage() {UnitId = UnitId, StatusCode = System.Net.HttpStatusCode.OK});
                return;
            }

            ThreadPool.QueueOneTask(
                new HttpGetTask(UrlFactory.FormatCheckSumUrl(_episodeId, builder.ToString()))
                {
                    StartHandler = () => {},
                    CompleteHandler = OnComplete,
                    ErrorHandler = OnError,
                    ClientHandler = ExtraHttpHandler.GetCookieHandler
                });
        }

        private void OnError(BaseMessage message)
        {
            ErrorHandler?.Invoke(new UnitErrorMessage(){UnitId = UnitId});
        }

        private void OnComplete(BaseMessage message)
        {
            HttpMessage httpMessage = message as HttpMessage;
            if (httpMessage != null && httpMessage.StatusCode == System.Net.HttpStatusCode.OK)
            {
                InterStorage.Add(JsonHelper.StringToListObject<KeynoteResourceItem>(httpMessage.Response.ToString()), KeynoteCheckSumReceipt);
                CompleteHandler?.Invoke(new HttpMessage() {UnitId = UnitId});
            }
            else
            {
                ErrorHandler?.Invoke(new UnitErrorMessage() { UnitId = UnitId });
            }
        }
    }
}
