/*
 * Carries a page of student episodes along with the HTTP result.
 */
using Tutor.Foundation.json;

namespace Tutor.Logic.Message
{
    public class StudentEpisodeListMessage : HttpMessage
    {
        public StudentEpisodePage ResultPage;

        public StudentEpisodeListMessage(){}

        /// <summary>
        /// UnitId is not copied here, and ResultPage stays null until set.
        /// </summary>
        public StudentEpisodeListMessage(HttpMessage message)
        {
            StatusCode = message.StatusCode;
            ViewModelType = message.ViewModelType;
            Response = message.Response;
            ExecutionState = message.ExecutionState;
        }
    }
}
