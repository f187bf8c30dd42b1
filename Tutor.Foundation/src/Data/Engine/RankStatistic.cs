/*
 * Wraps a rank-statistic proto message, exposing its rank, time and name as properties that read
 * and write through to that message. ProtoData must be set first, because none of the accessors
 * checks it for null.
 */
using Tutor.Foundation.Proto.LectureProto;

namespace Tutor.Foundation.Data.Engine
{
    public class RankStatistic
    {
        public RankStatisticProto ProtoData { get; set; }

        public long Rank
        {
            get
            {
                return ProtoData.Rank;
            }
            set
            {
                ProtoData.Rank = value;
            }
        }

        public long Time
        {
            get
            {
                return ProtoData.Time;
            }
            set
            {
                ProtoData.Time = value;
            }
        }

        public string Name
        {
            get
            {
                return ProtoData.Name;
            }
            set
            {
                ProtoData.Name = value;
            }
        }
    }
}
