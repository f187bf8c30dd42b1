/*
 * GETs the signed-in student's profile summary.
 */
using System.Threading.Tasks;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Student.API
{
    public class SummaryApi : BaseGetApi<StudentSummaryVo>
    {
        protected override string RequestUrl => UrlFactory.GetUserSummaryUrl();

        /// <summary>
        /// Lets a caller await the summary through the base class's GetObjectAsync, instead of
        /// setting CompleteHandler and calling StartRequest.
        /// </summary>
        public Task<StudentSummaryVo> RequestSummaryAsync()
        {
            return GetObjectAsync();
        }
    }
}
