/*
 * POSTs a mark at the current moment of a live class; the server answers with the mark (its npt).
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class LiveAddMarkApi : BasePostApi<object, ReplayMarkInfoVo>
    {
        private readonly int _episodeId;

        public LiveAddMarkApi(int episodeId)
        {
            _episodeId = episodeId;
        }

        protected override string RequestUrl => UrlFactory.FormatReplayMarkUrl(_episodeId);
    }
}
