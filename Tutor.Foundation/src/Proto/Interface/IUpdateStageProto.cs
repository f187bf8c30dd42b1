using ProtoBuf;

namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 推进环节
    /// </summary>
    public interface IUpdateStageProto : IExtensible
    {
        /// <summary>
        /// 当前要推进的环节 Index
        /// </summary>
        int CurrentStageIndex { get; set; }

        /// <summary>
        /// 环节是否震铃
        /// </summary>
        bool Ring { get; set; }
    }
}
