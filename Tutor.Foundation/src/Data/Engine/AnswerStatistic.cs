/*
 * Wraps an answer-statistic proto message, exposing its answer text and user count as properties
 * that read and write straight through to that message.
 */
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Foundation.Data.Engine
{
    public class AnswerStatistic
    {
        /// <summary>
        /// Must be assigned before Answer or UserCount is used, since neither accessor checks it
        /// for null.
        /// </summary>
        public AnswerStatisticProto ProtoData { get; set; }

        public string Answer
        {
            get
            {
                return ProtoData.Answer;
            }
            set
            {
                ProtoData.Answer = value;
            }
        }

        public int UserCount
        {
            get
            {
                return ProtoData.UserCount;
            }
            set
            {
                ProtoData.UserCount = value;
            }
        }
    }
}
