/*
 * Stage index and activation time like IActiveStageProto, plus an integer Result code.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IActiveStageResultProto
    {
        int Result { get; set; }

        int StageIndex { get; set; }

        long ActiveTime { get; set; }
    }
}
