/*
 * Posts a student's answer for an episode and keeps the binary report that comes back. Enter turns
 * args into the episode id and extra into the request body, and GetExerciseReport queues a JSON
 * POST with the shared cookie handler. On a 200 reply, OnComplete stores the bytes in InterStorage
 * under ExerciseReportReceipt. Listeners learn of success or failure only through a message
 * holding the unit's id, not the data.
 */
using Tutor.Foundation.NativeApi;
using System.IO;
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
    public class ExerciseReportUnit : BaseLogicUnit
    {
        /// <summary>
        /// Key under which the report bytes are stored; the value comes from
        /// Kernel32Api.GetPerformanceCounter once, at static initialization.
        /// </summary>
        public static readonly long ExerciseReportReceipt = Kernel32Api.GetPerformanceCounter();

        public ExerciseReportUnit()
        {
            UnitId = Tutor.Logic.Unit.UnitId.ExerciseReportUnit;
        }

        public override void Enter(object args, object extra = null)
        {
            // Although extra defaults to null, it is required here: a null extra throws on
            // ToString, and args must print as an integer.
            GetExerciseReport(int.Parse(args.ToString()), extra.ToString());
        }

        public override void Leave(object args)
        {
            DisposeResource();
        }

        private void GetExerciseReport(int episodeId, string answer)
        {
            CommonLogger.Info(Logger.Formatter2, "logic", "exercise report");

            // The result type is Binary, and the response is cast to byte[] below, so that
            // result type must yield a byte array.
            var task = new HttpPostTask(UrlFactory.FormatExerciseReportUrl(episodeId),
                HttpPostRequestType.Stream, "application/json; charset=utf-8",PostResultType.Binary)
            {
                CompleteHandler = OnComplete,
                ErrorHandler = OnError,
                ClientHandler = () => ExtraHttpHandler.GetCookieHandler(),
                PostString = answer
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
            // Only a 200 reply counts as success; a message that is not an HttpMessage, or one
            // with any other status, goes to ErrorHandler.
            if (msg != null && msg.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // The stored value is the raw byte array, so readers of ExerciseReportReceipt get
                // bytes, not a parsed object.
                InterStorage.Add((byte[])msg.Response, ExerciseReportReceipt);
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
