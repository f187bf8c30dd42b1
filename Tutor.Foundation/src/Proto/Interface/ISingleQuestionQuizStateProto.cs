using Tutor.Foundation.Proto.CommonProto;

namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 单题答题状态
    /// </summary>
    public interface ISingleQuestionQuizStateProto
    {
        /// <summary>
        /// 通用英语答题状态
        /// </summary>
        CommonEnglishQuizStatus CommonEnglishQuizStatus { get; }

        /// <summary>
        /// 通用英语答题比赛的唯一 Id
        /// </summary>
        long QuizId { get; }

        /// <summary>
        /// 通用英语答题比赛开始时间（用于保证比赛结束时 Submit 动画的时序），不做解析
        /// </summary>
        long QuizStartTime { get; }

        /// <summary>
        /// 是否可用
        /// </summary>
        bool Available { get; }
    }
}
