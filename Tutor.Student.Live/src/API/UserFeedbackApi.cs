/*
 * POSTs a feedback text, a contact and the ids of uploaded screenshots; all of them travel in the
 * query string.
 */
using System.Collections.Generic;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class UserFeedbackApi : BasePostApi<object>
    {
        private readonly string _content;
        private readonly string _contact;
        private readonly List<string> _imageIds;

        public UserFeedbackApi(string content, string contact, List<string> imageIds)
        {
            _content = content;
            _contact = contact;
            _imageIds = imageIds;
        }

        // The image ids are sent comma-separated.
        protected override string RequestUrl => UrlFactory.FormatUserFeedbackApiUrl(_content, _contact, string.Join(",", _imageIds));
    }
}
