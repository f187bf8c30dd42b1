/*
 * The replay marks of an episode: add one at a replay moment (npt), delete one, list them all.
 */
using System.Collections.Generic;
using System.Net.Http;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    /// <summary>
    /// Posts to the URL of one mark, built from episode and npt, and reads back the result as
    /// ReplayMarkInfoVo; the request body type is plain object.
    /// </summary>
    public class ReplayAddMarkApi : BasePostApi<object, ReplayMarkInfoVo>
    {
        private readonly int _episodeId;
        private readonly long _npt;

        public ReplayAddMarkApi(int episodeId, long npt)
        {
            _episodeId = episodeId;
            _npt = npt;
        }

        protected override string RequestUrl => UrlFactory.FormatReplayMarkUrl(_episodeId, _npt);
    }

    public class DeleteReplayMarkApi : BaseNoBodyApi<object>
    {
        private readonly int _episodeId;
        private readonly long _npt;

        /// <summary>
        /// Sends DELETE to the same URL the add call builds, so episodeId and npt must equal those
        /// of the mark being removed.
        /// </summary>
        public DeleteReplayMarkApi(int episodeId, long npt) : base(HttpMethod.Delete)
        {
            _episodeId = episodeId;
            _npt = npt;
        }

        protected override string RequestUrl => UrlFactory.FormatReplayMarkUrl(_episodeId, _npt);
    }

    public class GetAllReplayMarksApi : BaseGetApi<List<ReplayMarkInfoVo>>
    {
        private readonly int _episodeId;

        public GetAllReplayMarksApi(int episodeId)
        {
            _episodeId = episodeId;
        }

        /// <summary>
        /// Calls FormatReplayMarkUrl without an npt, so the GET addresses the episode's marks as a
        /// whole rather than one moment.
        /// </summary>
        protected override string RequestUrl => UrlFactory.FormatReplayMarkUrl(_episodeId);
    }
}
