/*
 * Requests the questions of an episode and, when the reply is OK, stores them as a list of
 * QuestionVO under QuestionsReceipt before telling CompleteHandler. Enter parses the episode id
 * and queues a GET task, which later calls OnComplete or OnError. A null message or a status other
 * than OK goes to ErrorHandler as a UnitErrorMessage that carries only the unit id.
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
using Tutor.Foundation.json;

namespace Tutor.Student.Logic.Unit
{
    /// <summary>
    /// Loads questions for an episode, optionally limited to ids, and stores a list of QuestionVO.
    /// </summary>
    public class QuestionsUnit : BaseLogicUnit
    {
        /// <summary>
        /// The key is read once, when the type initializes; screens use it to find the stored list.
        /// </summary>
        public static readonly long QuestionsReceipt = Kernel32Api.GetPerformanceCounter();

        public QuestionsUnit()
        {
            UnitId = Tutor.Logic.Unit.UnitId.QuestionsUnit;
        }

        public override void Enter(object args, object extra = null)
        {
            // extra that is not an IEnumerable<int> becomes null; how null ids shape the URL is up
            // to FormatQuestionsUrl.
            GetQuestions(int.Parse(args.ToString()), extra as IEnumerable<int>);
        }


        public override void Leave(object args)
        {
            DisposeResource();
        }

        private void GetQuestions(int episodeId, IEnumerable<int> ids)
        {
            CommonLogger.Info(Logger.Formatter2, "logic", "questions");

            // The cookie handler is passed as a factory, not a value, so the task decides when to
            // call it.
            var task = new HttpGetTask(UrlFactory.FormatQuestionsUrl(episodeId,ids), HttpGetResponseType.String)
                           {
                               CompleteHandler = OnComplete,
                               ErrorHandler = OnError,
                               ClientHandler = () => ExtraHttpHandler.GetCookieHandler(),
                           };

            // The task is queued rather than run, so Enter returns at once and the handlers fire
            // later.
            ThreadPool.QueueOneTask(task);
        }

        private void OnError(BaseMessage message)
        {
            var handler = ErrorHandler;
            // With no ErrorHandler attached, the failure is dropped without any notice.
            if (handler == null) return;

            handler(new UnitErrorMessage()
                       {UnitId = UnitId});
        }

        private void OnComplete(BaseMessage message)
        {
            var msg = message as HttpMessage;
            if (msg != null && msg.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // The body is parsed into a list before storing, so screens read typed questions
                // rather than raw text.
                InterStorage.Add(msg.Response.ToString().StringToListObject<QuestionVO>(), QuestionsReceipt);
                var handler = CompleteHandler;
                // Without a CompleteHandler, the list is still stored; only the notice is skipped.
                if (handler == null) return;

                // The notice is a new message holding only the unit id; the data is read from
                // storage.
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
