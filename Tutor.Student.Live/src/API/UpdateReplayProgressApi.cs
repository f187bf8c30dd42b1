/*
 * POSTs how far (0..1) the student has watched an episode's replay.
 */
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class UpdateReplayProgressApi : BasePostApi<object>
    {
        private readonly int _episodeId;
        /// <summary>
        /// The watched fraction is fixed at construction, so each new progress value needs a new
        /// instance.
        /// </summary>
        private readonly double _progress;

        public UpdateReplayProgressApi(int episodeId, double progress)
        {
            _episodeId = episodeId;
            _progress = progress;
        }

        /// <summary>
        /// Both the episode id and the progress go into the URL itself.
        /// </summary>
        protected override string RequestUrl => UrlFactory.FormatUpdateReplayProgressUrl(_episodeId, _progress);
    }
}
