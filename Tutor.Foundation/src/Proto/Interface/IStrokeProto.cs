/*
 * One stroke on a handout page, as a protobuf-net extensible message. It holds its points, owner,
 * page, related stroke ids, id, pen settings and a displacement vector. Only UserId, StrokeType
 * and CurrentPageId can be set through this interface. StrokeType is a plain int whose listed
 * values match the StrokeType enum, which adds 7 for Lasso. Check StrokeIdSpecified before
 * trusting StrokeId.
 */
using System.Collections.Generic;
using ProtoBuf;
using Tutor.Foundation.Proto.CommonProto;

namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 笔记属性
    /// </summary>
    public interface IStrokeProto : IExtensible
    {
        /// <summary>
        /// 触点，供板书重建之用
        /// </summary>
        List<IPointProto> PenPoint { get; }

        /// <summary>
        /// 笔记所属用户 Id
        /// </summary>
        int UserId { get; set; }

        /// <summary>
        /// 绘制方式
        /// 1：画笔（普通笔锋）
        /// 2：橡皮擦
        /// 3：清屏
        /// 4：Undo（未发布）
        /// 5：Redo（未发布）
        /// 6：删除笔迹（未发布）
        /// </summary>
        int StrokeType { get; set; }

        /// <summary>
        /// 笔迹所属页码
        /// </summary>
        int CurrentPageId { get; set; }

        /// <summary>
        /// 笔迹 Undo 操作的 Id；Erase 操作的 Id
        /// </summary>
        List<long> RelatedStrokeId { get; }

        /// <summary>
        /// 记录 StrokeId 是否被赋值
        /// </summary>
        bool StrokeIdSpecified { get; }

        /// <summary>
        /// 笔记 Id，rtp 的发布方式下填入 srtpid，lasso 填写 lasso id，master 会用来判断是否有效
        /// 历史笔记没有stroke id，重建之后为 long.MinValue
        /// </summary>
        long StrokeId { get; }

        /// <summary>
        /// 笔迹类型
        /// </summary>
        int PenType { get; }

        /// <summary>
        /// A read-only int. IRealtimeStrokeHeaderProto carries its own PenColor for live strokes.
        /// </summary>
        int PenColor { get; }

        /// <summary>
        /// 笔迹位移的向量
        /// </summary>
        VectorProto Displacement { get; }
    }
}
