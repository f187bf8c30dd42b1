/*
 * Fetches the user summary in the background and publishes the outcome through MVVM Light's
 * Messenger. StartRequest starts a task that queues a cookie-carrying HttpGetTask. Success parses
 * the JSON into StudentSummaryVO and sends a blacklist error, an account-type error, or the parsed
 * data. Errors send a BadRequest HttpMessage.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.json;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.URL;

namespace Tutor.Logic.Unit
{
    public class StudentSummaryApi : IDisposable
    {
        Task _task = null;
        public void StartRequest()
        {
            // This task only builds and queues the HTTP request. The request itself runs on
            // ThreadPool, and results come back through OnComplete or OnError.
            _task = Task.Factory.StartNew(GetUserSummary);
        }

        private void GetUserSummary()
        {
            CommonLogger.Info(Formatter2, "logic", "get user profile");
            var task = new HttpGetTask(UrlFactory.GetUserSummaryUrl(), HttpGetResponseType.String)
            {
                StartHandler = () => { },
                CompleteHandler = OnComplete,
                ErrorHandler = OnError,
                ClientHandler = ExtraHttpHandler.GetCookieHandler
            };

            ThreadPool.QueueOneTask(task);
        }

        private void OnError(BaseMessage message)
        {
            // The incoming message is ignored, so subscribers only see BadRequest with no detail.
            var tutorMessage = new HttpMessage { StatusCode = HttpStatusCode.BadRequest };
            Messenger.Default.Send(tutorMessage);
        }

        private void OnComplete(BaseMessage message)
        {
            var httpMessage = message as HttpMessage;
            // Anything other than an OK HttpMessage is forwarded with just its status code and no
            // Response.
            if (httpMessage != null && httpMessage.StatusCode == HttpStatusCode.OK)
            {
                var data = JsonHelper.StringToObject<StudentSummaryVO>(httpMessage.Response.ToString());
                // The blacklist check runs first, so a blacklisted teacher gets AccountBlackListed
                // rather than InvalidAccountType.
                if (data.InBlackList)
                {
                    Messenger.Default.Send(new UnitErrorMessage { ErrorCode = TutorErrorCode.AccountBlackListed });
                }
                else if (data.UserType == Foundation.Json.UserType.Teacher)
                {
                    Messenger.Default.Send(new UnitErrorMessage { ErrorCode = TutorErrorCode.InvalidAccountType });
                }
                else
                {
                    // Response carries the parsed StudentSummaryVO rather than the raw string.
                    Messenger.Default.Send(new HttpMessage { StatusCode = httpMessage.StatusCode, Response = data });
                }
            }
            else
            {
                Messenger.Default.Send(new HttpMessage { StatusCode = httpMessage.StatusCode });
            }
        }

        public void Dispose()
        {
            // Only the Task from StartRequest goes to SafeDisposer; the HttpGetTask it queued is
            // not referenced here.
            SafeDisposer<Task>.DisposeMe(_task);
        }
    }
}
