/*
 * Fetches one episode's detail and keeps it as the current detail for the UI. Enter starts a Task
 * with the unit's Context, and GetEpisode turns that into the episode id by running int.Parse on
 * its text, then queues an HTTP GET on the shared ThreadPool. An OK reply is first read as loose
 * JSON to find its category, then deserialized into the detail type for that category. The entry
 * already under EpisodeDetailReceipt is erased, the new one is added, and then CompleteHandler is
 * called. Non-OK replies and request failures raise ErrorHandler.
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
    public class EpisodeUnit : BaseLogicUnit
    {
        private Task _task;

        protected override void DisposeResource()
        {
            SafeDisposer<Task>.DisposeMe(_task);
        }

        public EpisodeUnit()
        {
            UnitId = UnitId.EpisodeUnit;
        }

        public override void Enter(object args, object extra = null)
        {
            _task = Task.Factory.StartNew(GetEpisode, Context);
        }

        public override void Leave(object args)
        {
            DisposeResource();
        }

        private void GetEpisode(object id)
        {
            Logger.CommonLogger.Info(Logger.Formatter2, "logic", "get episode");

            // Context must print as a whole number, e.g. 42 or "42". Anything else makes int.Parse
            // throw inside the Task, before any request is queued.
            ThreadPool.QueueOneTask(new HttpGetTask(UrlFactory.FormatEpisodeGetterUrl(int.Parse(id.ToString()))) { StartHandler = () => { }, CompleteHandler = OnComplete, ErrorHandler = OnError, ClientHandler = ExtraHttpHandler.GetCookieHandler });

        }

        private void OnError(BaseMessage message)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(new UnitErrorMessage() { UnitId = UnitId });
            }
        }

        private void OnComplete(BaseMessage message)
        {
            HttpMessage httpMessage = message as HttpMessage;
            if (httpMessage.StatusCode == System.Net.HttpStatusCode.OK)
            {
                string category = JsonHelper.StringToObject(httpMessage.Response.ToString())["category"].ToString();

                object episodeDetailVO = null;
                // An unknown category leaves episodeDetailVO null, and the erase and add below
                // still run with that null.
                switch (category)
                {
                    case "lecture":
                        episodeDetailVO = JsonHelper.StringToObject<LectureEpisodeDetailVO>(httpMessage.Response.ToString());
                        break;
                    case "tutorial":
                        episodeDetailVO = JsonHelper.StringToObject<TutorialEpisodeDetailVO>(httpMessage.Response.ToString());
                        break;
                    case "season":
                        episodeDetailVO = JsonHelper.StringToObject<SeasonEpisodeDetailVO>(httpMessage.Response.ToString());
                        break;
                    case "serial":
                        episodeDetailVO = JsonHelper.StringToObject<SerialEpisodeDetailVO>(httpMessage.Response.ToString());
                        break;
                }
                // Erase before Add clears whatever an earlier fetch left under the receipt;
                // EpisodeDetailUnit's batch path adds without erasing.
                InterStorage.Erase(EpisodeMessage.EpisodeDetailReceipt);
                InterStorage.Add(episodeDetailVO, EpisodeMessage.EpisodeDetailReceipt);
                if (CompleteHandler != null)
                {
                    CompleteHandler(new EpisodeMessage(httpMessage) { UnitId = UnitId });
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
