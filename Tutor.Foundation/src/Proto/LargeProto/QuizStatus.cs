/*
 * Quiz states. ShowRank at 150 sits between Quizzing at 100 and End at 200.
 */
namespace Tutor.Foundation.Proto.LargeProto
{
    /// <summary>
    /// 答题状态
    /// </summary>
    public enum QuizStatus
    {
        Init = 0,
        Quizzing = 100,
        ShowRank = 150,
        End = 200,
    }
}
