/*
 * Submits a user's answer and keeps the statistics that come back. Enter casts args to
 * UserAnswerVO and extra to a Tuple<string,long,int>. SubmitAnswer builds the URL from the tuple
 * and posts the answer, serialized as JSON, with the shared cookie handler. On a 200 reply,
 * OnComplete deserializes the response into ExerciseStatisticsVO, runs ParseStatistics and stores
 * the result under SubmitAnswerReceipt. Listeners receive a message holding only UnitId, and
 * failures become a UnitErrorMessage.
 */
using Tutor.Foundation.NativeApi;
using System;
using System.IO;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Foundation.json;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.URL;
using Tutor.Logic.Unit;
using Tutor.Logic.Message;

namespace Tutor.Student.Logic.Unit
{
    public class SubmitAnswerUnit : BaseLogicUnit
    {
        public static readonly long SubmitAnswerReceipt = Kernel32Api.GetPerformanceCounter();

        public SubmitAnswerUnit()
        {
            UnitId = Tutor.Logic.Unit.UnitId.SubmitAnswerUnit;
        }

        public override void Enter(object args, object extra = null)
        {
            // The as casts turn a wrongly typed argument into null rather than throwing here;
            // extra must be the three-item tuple and args the answer object for the request to be
            // built.
            SubmitAnswer(args as UserAnswerVO, extra as Tuple<string, long, int>);
        }

        public override void Leave(object args)
        {
            DisposeResource();
        }

        private void SubmitAnswer(UserAnswerVO asnwer, Tuple<string,long,int> tuple)
        {
            CommonLogger.Info(Logger.Formatter2, "logic", "submit answer");

            // Item1 is a string parsed to an int, Item2 a long and Item3 an int, e.g. ("7", 1001,
            // 2) gives FormatAnswerUrl(7, 1001, 2); a non-numeric Item1 throws FormatException.
            var task = new HttpPostTask(UrlFactory.FormatAnswerUrl(int.Parse(tuple.Item1), tuple.Item2,tuple.Item3),
                HttpPostRequestType.Stream, "application/json; charset=utf-8")
                           {
                               CompleteHandler = OnComplete,
                               ErrorHandler = OnError,
                               ClientHandler = () => ExtraHttpHandler.GetCookieHandler(),
                               PostString = asnwer.ObjectToString()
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
                var vo = msg.Response.ToString().StringToObject<ExerciseStatisticsVO>();
                vo.ParseStatistics();
                InterStorage.Add(vo, SubmitAnswerReceipt);
                var handler = CompleteHandler;
                if (handler == null) return;

                handler(new HttpMessage()
                           {
                                UnitId = UnitId
                           });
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
