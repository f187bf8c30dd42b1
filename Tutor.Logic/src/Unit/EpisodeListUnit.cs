/*
 * Loads one page of the episode list for a status and keeps the parsed EpisodeList for the UI.
 * EpisodeListParameter holds the query: status, page size and cursor, which default to pending, 20
 * and 0. Enter may replace the status with extra, then starts a Task that builds the URL from the
 * current parameter and queues an HTTP GET on the shared ThreadPool. An OK reply is deserialized
 * into InterStorage under EpisodeListReceipt, and CompleteHandler gets an EpisodeMessage carrying
 * the requested status. Anything else raises ErrorHandler.
 */
#region

using System.Threading.Tasks;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.json;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.URL;

#endregion

namespace Tutor.Logic.Unit
{
    public class EpisodeListParameter
    {
        /// <summary>
        /// The two status texts the list query uses by name; Status can also hold any text passed
        /// to Enter as extra.
        /// </summary>
        public const string Pending = "pending";
        public const string Settled = "settled";

        public string Status { get; set; }

        public int Limit { get; set; }

        public int Cursor { get; set; }

        public EpisodeListParameter()
        {
            Status = Pending;
            Limit = 20;
            Cursor = 0;
        }
    }

    public class EpisodeListUnit : BaseLogicUnit
    {
        private Task _task;

        public EpisodeListParameter Parameter { get; set; }

        protected override void DisposeResource()
        {
            SafeDisposer<Task>.DisposeMe(_task);
        }

        public EpisodeListUnit()
        {
            UnitId = UnitId.EpisodeListUnit;
            Parameter = new EpisodeListParameter();

        }

        public override void Enter(object args, object extra = null)
        {
            // A null extra keeps the current status; any other extra replaces it through ToString.
            // Parameter lives on the unit, so an extra of "settled" stays in force for later calls
            // that pass no extra.
            Parameter.Status = (extra != null ? extra.ToString() : null) ?? Parameter.Status;
            _task = Task.Factory.StartNew(GetEpisodeList, Context);
        }

        public override void Leave(object args)
        {
            DisposeResource();
        }

        private void GetEpisodeList(object id)
        {
            Logger.CommonLogger.Info(Logger.Formatter2, "logic", "get episode list");

            // The reply is labelled with the status it was asked for, even if a later Enter changes it.
            var status = Parameter.Status;
            ThreadPool.QueueOneTask(new HttpGetTask(UrlFactory.FormatEpisodeListGetterUrl(status, Parameter.Limit, Parameter.Cursor))
            {
                StartHandler = () => {}, CompleteHandler = message => OnComplete(message, status), ErrorHandler = OnError,
                ClientHandler = ExtraHttpHandler.GetCookieHandler
            });
        }

        private void OnError(BaseMessage message)
        {
            ErrorHandler?.Invoke(new UnitErrorMessage(){UnitId = UnitId});
        }

        private void OnComplete(BaseMessage message, string status)
        {
            var httpMessage = message as HttpMessage;
            // A null message, or one that is not an HttpMessage, is handled as a failure and goes
            // to ErrorHandler.
            if(httpMessage != null && httpMessage.StatusCode == System.Net.HttpStatusCode.OK)
            {
                InterStorage.Add(JsonHelper.StringToObject<EpisodeList>(httpMessage.Response.ToString()), EpisodeMessage.EpisodeListReceipt);
                if (CompleteHandler != null)
                {
                    CompleteHandler(new EpisodeMessage(httpMessage) { UnitId = UnitId, Status = status });
                }
            }
            else
            {
                if (ErrorHandler != null)
                {
                    ErrorHandler(new UnitErrorMessage() { UnitId = UnitId });
                }
            }
        }
    }
}
