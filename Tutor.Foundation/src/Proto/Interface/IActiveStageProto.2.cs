/*
 * Settable pair of a stage index and its activation time, held as a long.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IActiveStageProto
    {
        int StageIndex { get; set; }

        long ActiveTime { get; set; }
    }
}
