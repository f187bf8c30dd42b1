/*
 * Business kinds, each kind numbered in its own separate value range.
 */
namespace Tutor.Logic.Biz
{
    public enum BizType
    {
        Unknown = 0,
        CreateSingleQuestionQuiz = 1,
        WebAppBiz = 1001,
        SpeakingCardRank = 2001,
        XiaoSpeakingRank = 3001,
    }
}
