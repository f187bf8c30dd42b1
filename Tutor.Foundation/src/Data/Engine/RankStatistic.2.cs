using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Foundation.Data.Engine
{
    /// <summary>
    /// UserEntry is cached on first read; the setter writes the proto and clears the cache, so a
    /// later read wraps the new entry.
    /// </summary>
    public class RankStatistic
    {
        UserEntry _userEntry;
        public RankStatisticProto ProtoData { get; set; }

        public UserEntry UserEntry
        {
            get
            {
                return _userEntry ?? (_userEntry = new UserEntry
                    {
                        ProtoData = ProtoData.UserEntry
                    });
            }
            set
            {
                ProtoData.UserEntry = value.ProtoData;
                _userEntry = null;
            }
        }

        public long TimeSpent
        {
            get { return ProtoData.TimeSpent; }
            set { ProtoData.TimeSpent = value; }
        }
    }
}
