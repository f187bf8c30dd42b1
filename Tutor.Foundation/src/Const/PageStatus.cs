/*
 * Page states; PageCommon is 0 and the others follow as 1 and 2.
 */
namespace Tutor.Foundation.Const
{
    public enum PageStatus
    {
        PageCommon = 0,
        PageStartExercise,
        PageUpdateExerciseStatistics
    }
}
