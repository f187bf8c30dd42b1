namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 答题 Id
    /// </summary>
    public interface IQuizId
    {
        /// <summary>
        /// 答题 Id
        /// </summary>
        long QuizId { get; }
    }
}
