/*
 * Presents an exercise-statistics proto message as an object whose scalar properties read and
 * write the message fields directly. Its two collection properties build wrapper lists from the
 * message's repeated answer and rank entries, using the extension methods below. ProtaData must be
 * assigned before any scalar property is used, because those accessors dereference it without a
 * check; the collection getters instead return null when it is absent.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Foundation.Data.Engine
{
    public class ExerciseStatistics
    {
        public ExerciseStatisticsProto ProtaData { get; set; }

        public int QuestionId
        {
            get
            {
                return ProtaData.QuestionId;
            }
            set
            {
                ProtaData.QuestionId = value;
            }
        }

        public IEnumerable<AnswerStatistic> AnswerStatistics
        {
            get
            {
                // Each read builds a new list of new wrappers, so two reads never return the same
                // list instance.
                return ProtaData == null ? null : ProtaData.GetAllAnswerStatistics();
            }
            set
            {
            }
        }

        public int Status
        {
            get
            {
                return ProtaData.Status;
            }
            set
            {
                ProtaData.Status = value;
            }
        }

        public int AnswerCount
        {
            get
            {
                return ProtaData.AnswerCount;
            }
            set
            {
                ProtaData.AnswerCount = value;
            }
        }

        public long StartTime
        {
            get
            {
                return ProtaData.StartTime;
            }
            set
            {
                ProtaData.StartTime = value;
            }
        }

        public long EndTime
        {
            get
            {
                return ProtaData.EndTime;
            }
            set
            {
                ProtaData.EndTime = value;
            }
        }

        public IList<RankStatistic> RankStatistics
        {
            get
            {
                // Like AnswerStatistics, this builds a fresh list on every read rather than
                // caching one.
                return ProtaData == null ? null : ProtaData.GetAllRankStatistics();
            }
            set
            {
            }
        }
    }

    /// <summary>
    /// Turns the message's repeated fields into wrapper lists for the getters of
    /// ExerciseStatistics.
    /// </summary>
    internal static class ExerciseStatisticsProtoExtention
    {
        /// <summary>
        /// Returns one wrapper per answer entry, in the field's order; an empty field yields an
        /// empty list, never null.
        /// </summary>
        public static IList<AnswerStatistic> GetAllAnswerStatistics(this ExerciseStatisticsProto proto)
        {
            var ret = new List<AnswerStatistic>();
            foreach (var answerStatistic in proto.AnswerStatistic)
            {
                var statistic = new AnswerStatistic();
                statistic.ProtoData = answerStatistic;
                ret.Add(statistic);
            }
            return ret;
        }

        /// <summary>
        /// Returns one wrapper per rank entry, in the field's order; an empty field yields an empty
        /// list.
        /// </summary>
        public static IList<RankStatistic> GetAllRankStatistics(this ExerciseStatisticsProto proto)
        {
            var ret = new List<RankStatistic>();
            foreach (var rankStatistic in proto.RankStatistic)
            {
                var statistic = new RankStatistic();
                statistic.ProtoData = rankStatistic;
                ret.Add(statistic);
            }
            return ret;
        }

    }
}
