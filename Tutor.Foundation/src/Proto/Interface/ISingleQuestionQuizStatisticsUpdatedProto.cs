/* Marks the message that tells a single-question quiz's statistics have changed. */
namespace Tutor.Foundation.Proto.Interface
{
    public interface ISingleQuestionQuizStatisticsUpdatedProto
    {
    }
}
