/*
 * POSTs the uploaded snapshot's image id ({"value": id}) to the mark at npt.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class ReplayMarkAddImageApi : BasePostApi<ValueWrapper<string>>
    {
        private readonly int _episodeId;
        private readonly long _npt;

        public ReplayMarkAddImageApi(int episodeId, long npt)
        {
            _episodeId = episodeId;
            _npt = npt;
        }

        protected override string RequestUrl => UrlFactory.FormatReplayMarkImageUrl(_episodeId, _npt);
    }
}
