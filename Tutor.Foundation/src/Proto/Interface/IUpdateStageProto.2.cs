/*
 * Protobuf-net extensible message setting the current stage index and a ring flag.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using ProtoBuf;

    public interface IUpdateStageProto : IExtensible
    {
        int CurrentStageIndex { get; set; }

        bool Ring { get; set; }
    }
}
