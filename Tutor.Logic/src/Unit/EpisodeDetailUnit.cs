/*
 * Fetches details for a batch of episodes, one HTTP GET per id, and keeps each as a typed detail
 * object. Enter ignores a null or empty id list; otherwise GetEpisodes queues every request on the
 * shared ThreadPool and passes along a static thread id shared by all instances. Each OK reply is
 * parsed twice: first as loose JSON to read its category, then into the detail type for that
 * category. That object is added to InterStorage under EpisodeDetailReceipt before CompleteHandler
 * fires. Non-OK replies and request failures both raise ErrorHandler.
 */
#region

using System.Collections.Generic;
using System.Linq;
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
    public class EpisodeDetailUnit : BaseLogicUnit
    {
        static EpisodeDetailUnit()
        {
            EpisodeDetailThreadId = -1;
        }

        /// <summary>
        /// Static, so it is shared by every instance and kept between calls; the static constructor
        /// sets it to -1.
        /// </summary>
        private static int EpisodeDetailThreadId { get; set; }

        protected override void DisposeResource()
        {
        }

        public EpisodeDetailUnit()
        {
            UnitId = UnitId.EpisodeDetailsUnit;
        }

        public override void Enter(object args, object extra = null)
        {
            var ids = args as IEnumerable<int>;
            if (ids != null && ids.Any())
            {
                GetEpisodes(ids);
            }
        }

        public override void Leave(object args)
        {
            DisposeResource();
        }

        private void GetEpisodes(IEnumerable<int> ids)
        {
            Logger.CommonLogger.Info(Logger.Formatter2, "logic", "get episodes");
            foreach (var id in ids)
            {
                // The last argument is true only while the static id still holds -1, that is,
                // until the first QueueOneTask call returns. Later requests, from this or any
                // other instance, pass the stored id with false.
                EpisodeDetailThreadId = ThreadPool.QueueOneTask(new HttpGetTask(UrlFactory.FormatEpisodeGetterUrl(id))
                {
                    StartHandler = () => {}, CompleteHandler = OnComplete, ErrorHandler = OnError,
                    ClientHandler = ExtraHttpHandler.GetCookieHandler
                }, EpisodeDetailThreadId, EpisodeDetailThreadId == -1);
            }
        }

        private void OnError(BaseMessage message)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(new UnitErrorMessage(){UnitId = UnitId});
            }
        }

        private void OnComplete(BaseMessage message)
        {
            HttpMessage httpMessage = message as HttpMessage;
            if (httpMessage.StatusCode == System.Net.HttpStatusCode.OK)
            {
                string category = JsonHelper.StringToObject(httpMessage.Response.ToString())["category"].ToString();

                object episodeDetailVO = null;
                // A category other than these four leaves episodeDetailVO null, and that null is
                // still added under the receipt.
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
                // Each reply in a batch makes its own Add under the same receipt, with no Erase
                // before it as EpisodeUnit has.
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
