/*
 * States of a question's exercise, as carried in ExerciseStatisticsProto.Status.
 */
namespace Tutor.Foundation.Const
{
    public enum ExerciseStatus
    {
        Before = 0,
        Done = 2
    }
}
