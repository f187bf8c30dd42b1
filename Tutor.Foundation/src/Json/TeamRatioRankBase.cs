/*
 * Base of a team ranking row that shows a score and a percentage; each row type says where both
 * come from.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class TeamRatioRankBase : TeamRankBase
    {
        public abstract int Score { get; }

        public abstract int Ratio { get; }
    }
}
