/*
 * Fetches the all-correct keynote info for one episode and passes it to the unit's handlers. Enter
 * starts a Task that turns args into the episode id and queues an HTTP POST, with the cookie
 * handler, on the shared ThreadPool. The reply comes back through OnCompleate or OnError. On
 * status OK the response text is added to InterStorage under AllCorrectKeynoteInfoReceipt before
 * CompleteHandler fires. Any other status, or a failed request, raises ErrorHandler with a
 * UnitErrorMessage. Leave disposes the Task.
 */
#region

using System;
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
    public class AllCorrectKeynoteInfoUint : BaseLogicUnit
    {
        static AllCorrectKeynoteInfoUint()
        {
            AllCorrectKeynoteInfoThreadId = -1;
        }

        private static int AllCorrectKeynoteInfoThreadId { get; set; }
        private Task _task;

        protected override void DisposeResource()
        {
            SafeDisposer<Task>.DisposeMe(_task);
        }

        public AllCorrectKeynoteInfoUint()
        {
            UnitId = UnitId.AllCorrectKeynoteInfoUint;
        }

        public override void Enter(object args, object extra = null)
        {
            // args goes to the task unchanged and must be something Convert.ToInt32 accepts, such
            // as 42 or "42"; a null args becomes episode 0.
            _task = Task.Factory.StartNew(GetAllCorrentKeynoteInfo, args);
        }

        public override void Leave(object args)
        {
            DisposeResource();
        }

        private void OnError(BaseMessage message)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(new UnitErrorMessage(){UnitId = UnitId});
            }
        }

        private void OnCompleate(BaseMessage message)
        {
            HttpMessage httpMessage = message as HttpMessage;
            // Only status OK counts as success. What is stored is the raw response text, not a
            // parsed object as EpisodeListUnit stores.
            if(httpMessage.StatusCode == System.Net.HttpStatusCode.OK)
            {
                InterStorage.Add(httpMessage.Response.ToString(), AllCorrectKeynoteInfoMessage.AllCorrectKeynoteInfoReceipt);
                if (CompleteHandler != null)
                {
                    CompleteHandler(new AllCorrectKeynoteInfoMessage(httpMessage) { UnitId = UnitId });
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

        private void GetAllCorrentKeynoteInfo(object args)
        {
            // The conversion runs on the Task, so a bad args value fails there, before any request
            // is queued.
            int episodeId = Convert.ToInt32(args);
            Logger.CommonLogger.Info(Logger.Formatter2, "logic", "get all corrent keynote info");
            
            ThreadPool.QueueOneTask(new HttpPostTask(UrlFactory.FormatAllCorrentKeynoteInfoUrl(episodeId))
            {
                StartHandler = () => {}, CompleteHandler = OnCompleate, ErrorHandler = OnError,
                ClientHandler = ExtraHttpHandler.GetCookieHandler
            });
        }
    }
}
