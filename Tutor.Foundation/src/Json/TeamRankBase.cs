/*
 * Base of one team's row in a team ranking: the team id from the server and the place the view
 * gives the row.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamRankBase : ObservableObject
    {
        private int _teamId;
        private int _rankIndex;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamId")]
        public int TeamId
        {
            get { return _teamId; }
            set { Set(ref _teamId, value, "TeamId"); }
        }

        public int RankIndex
        {
            get { return _rankIndex; }
            set { Set(ref _rankIndex, value, "RankIndex"); }
        }
    }
}
