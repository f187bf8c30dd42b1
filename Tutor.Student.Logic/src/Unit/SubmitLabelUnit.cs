/*
 * Sends a label for an episode as form data. Enter parses args as the episode id and passes extra
 * on as the label type. SubmitLabel queues a POST to FormatEpisodeLabelsUrl with the shared cookie
 * handler, and OnComplete treats a 200 reply as success. A transport error, a non-HTTP message or
 * any other status is reported to ErrorHandler as a UnitErrorMessage.
 */
using Tutor.Foundation.NativeApi;
using System.Collections.Generic;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.URL;
using Tutor.Logic.Unit;


namespace Tutor.Student.Logic.Unit
{
    public class SubmitLabelUnit : BaseLogicUnit
    {
        public static readonly long AnswerRankReceipt = Kernel32Api.GetPerformanceCounter();

        public SubmitLabelUnit()
        {
            UnitId = Tutor.Logic.Unit.UnitId.SubmitLabelUnit;
        }

        public override void Enter(object args, object extra)
        {
            // args must print as an integer and extra must be non-null; e.g. args 5 and extra "A"
            // post episodeIds=5 and type=A.
            SubmitLabel(int.Parse(args.ToString()), extra.ToString());
        }


        public override void Leave(object args)
        {
            DisposeResource();
        }

        private void SubmitLabel(int episodeId, string type)
        {
            CommonLogger.Info("submit read episode");

            // The form holds one episode id under the plural key episodeIds, written as its
            // decimal string.
            var task = new HttpPostTask(UrlFactory.FormatEpisodeLabelsUrl(),
                HttpPostRequestType.FormData)
            {
                FormData = new Dictionary<string, string>()
                {
                    {"episodeIds", episodeId.ToString()},
                    {"type",type}
                },
                CompleteHandler = OnComplete,
                ErrorHandler = OnError,
                ClientHandler = () => ExtraHttpHandler.GetCookieHandler(),
            };

            ThreadPool.QueueOneTask(task);
        }

        private void OnError(BaseMessage message)
        {
            var handler = ErrorHandler;
            if (handler == null) return;

            handler(new UnitErrorMessage()
                       {UnitId = UnitId});
        }

        private void OnComplete(BaseMessage message)
        {
            var msg = message as HttpMessage;
            if (msg != null && msg.StatusCode == System.Net.HttpStatusCode.OK)
            {

            }
            else
            {
                var handler = ErrorHandler;
                if (handler == null) return;

                handler(new UnitErrorMessage()
                           {UnitId = UnitId});
            }
        }
    }
}
