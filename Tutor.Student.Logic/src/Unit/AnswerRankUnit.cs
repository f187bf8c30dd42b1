/*
 * Fetches the answer ranking for one question of an episode. Enter parses both arguments as
 * integers and GetAnswerRank queues an HTTP GET that carries the shared cookie handler. On a 200
 * reply, the completion callback stores the raw response string in InterStorage under
 * AnswerRankReceipt and then notifies CompleteHandler. A transport failure or any other status
 * ends up as a UnitErrorMessage that carries only this unit's id.
 */
using Tutor.Foundation.NativeApi;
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
    public class AnswerRankUnit : BaseLogicUnit
    {
        /// <summary>
        /// Key for this unit's result in InterStorage, read once from
        /// Kernel32Api.GetPerformanceCounter when the type's static fields initialize; readers use
        /// the same field to fetch the stored string.
        /// </summary>
        public static readonly long AnswerRankReceipt = Kernel32Api.GetPerformanceCounter();

        public AnswerRankUnit()
        {
            UnitId = Tutor.Logic.Unit.UnitId.AnswerRankUnit;
        }

        public override void Enter(object args, object extra)
        {
            // Both args and extra must be non-null and print as integers, e.g. args 12 and extra 3
            // request episode 12, question 3; anything else throws before a request is queued.
            GetAnswerRank(int.Parse(args.ToString()), int.Parse(extra.ToString()));
        }

        public override void Leave(object args)
        {
            DisposeResource();
        }

        private void GetAnswerRank(int episodeId, int questionId)
        {
            CommonLogger.Info("answer rank");

            var task = new HttpGetTask(UrlFactory.FormatAnswerRankUrl(episodeId,questionId),
                HttpGetResponseType.String)
            {
                CompleteHandler = OnComplete,
                ErrorHandler = OnError,
                ClientHandler = () => ExtraHttpHandler.GetCookieHandler()
            };

            ThreadPool.QueueOneTask(task);
        }

        private void OnError(BaseMessage message)
        {
            // Copying the delegate first means a listener detached between the check and the call
            // cannot cause a null invocation.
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
                InterStorage.Add(msg.Response.ToString(),AnswerRankReceipt);
            }
            else
            {
                var handler = ErrorHandler;
                if (handler == null) return;

                handler(new UnitErrorMessage()
                           {UnitId = UnitId});
                return;
            }

            //成功
            var completeHandler = CompleteHandler;
            if (completeHandler == null) return;
            // The notification carries only UnitId, so the ranking itself has to be read from
            // InterStorage.
            completeHandler(new HttpMessage() { UnitId = UnitId});
        }
    }
}
