/*
 * Requests the exercise for an episode. Enter parses args as the episode id and ignores extra, and
 * CreateExercise queues a POST with no body set and the shared cookie handler. On a 200 reply,
 * OnComplete deserializes the response into an ExerciseVO, lets it parse its user answers, and
 * stores it in InterStorage under ExerciseReceipt. Listeners then get a message holding only
 * UnitId and read the exercise from storage.
 */
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Foundation.json;
using Tutor.Logic.Message;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.URL;
using Tutor.Logic.Unit;
using Tutor.Foundation.json;

namespace Tutor.Student.Logic.Unit
{
    public class ExerciseUnit : BaseLogicUnit
    {
        /// <summary>
        /// Static key for the stored ExerciseVO, taken once from Kernel32Api.GetPerformanceCounter.
        /// </summary>
        public static readonly long ExerciseReceipt = Kernel32Api.GetPerformanceCounter();


        public ExerciseUnit()
        {
            UnitId = Tutor.Logic.Unit.UnitId.ExerciseUnit;
        }

        public override void Enter(object args, object extra = null)
        {
            CreateExercise(int.Parse(args.ToString()));
        }

        public override void Leave(object args)
        {
            DisposeResource();
        }

        private void CreateExercise(int episodeId)
        {
            CommonLogger.Info(Logger.Formatter2, "logic", "exercise");

            // Only the URL and the Stream request type are given; unlike the report and answer
            // posts, no content type or PostString is set.
            var task = new HttpPostTask(UrlFactory.FormatExerciseUrl(episodeId),HttpPostRequestType.Stream)
                            {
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
                var vo = msg.Response.ToString().StringToObject<ExerciseVO>();
                // The null-conditional call skips parsing when deserialization yields null, and
                // that null is still added under ExerciseReceipt.
                vo?.ParseUserAnswers();
                InterStorage.Add(vo, ExerciseReceipt);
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
