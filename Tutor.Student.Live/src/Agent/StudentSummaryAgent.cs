/*
 * Signs the student in from the saved cookie: asks the summary API for the student and hands on
 * the summary, or a LoginErrorCode when the request fails or the account may not use the client.
 */
using System;
using System.Net;
using Tutor.Foundation.Json;
using Tutor.Logic.Agent;
using Tutor.Logic.Message;
using Tutor.Student.API;

namespace Tutor.Student.Agent
{
    public class StudentSummaryAgent : BaseAgent, IDisposable
    {
        public Action<StudentSummaryVo> CompleteHandler { get; set; }

        public Action<LoginErrorCode> ErrorHandler { get; set; }

        public override void StartAgent()
        {
            var api = new SummaryApi
            {
                CompleteHandler = OnComplete,
                ErrorHandler = OnError
            };
            AddToCleanupList(api);
            api.StartRequest();
        }

        private void OnComplete(StudentSummaryVo summary)
        {
            // The same refusals as StudentSummaryApi: blacklisted accounts, then teacher accounts.
            if (summary.InBlackList)
            {
                ErrorHandler?.Invoke(LoginErrorCode.AccountBlackListed);
            }
            else if (summary.UserType == UserType.Teacher)
            {
                ErrorHandler?.Invoke(LoginErrorCode.InvalidAccountType);
            }
            else
            {
                CompleteHandler?.Invoke(summary);
            }
        }

        private void OnError(ApiErrorMessage error)
        {
            if (error.StatusCode == HttpStatusCode.Unauthorized)
                ErrorHandler?.Invoke(LoginErrorCode.Unauthorized);
            else if (error.InnermostException != null && error.InnermostException.IsNonHttpException())
                ErrorHandler?.Invoke(LoginErrorCode.NoInternetAccess);
            else
                ErrorHandler?.Invoke(LoginErrorCode.UnknownError);
        }

        public void Dispose()
        {
            Cleanup();
        }
    }
}
