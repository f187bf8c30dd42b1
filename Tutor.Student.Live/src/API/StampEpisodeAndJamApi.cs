/*
 * POSTs a label (such as "read" or "readJam") on an episode or a jam for the current student.
 * Callers name the label actType, stampCode or pass it third; all three land in the URL's type.
 */
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class StampEpisodeAndJamApi : BasePostApi<object>
    {
        private readonly int? _jamId;
        private readonly int? _episodeId;
        private readonly string _type;

        public StampEpisodeAndJamApi(int? jamId = null, int? episodeId = null, string actType = null, string stampCode = null)
        {
            _jamId = jamId;
            _episodeId = episodeId;
            _type = actType ?? stampCode ?? "readJam";
        }

        protected override string RequestUrl => UrlFactory.FormatStampEpisodeAndJamUrl(_jamId, _episodeId, _type);
    }
}
