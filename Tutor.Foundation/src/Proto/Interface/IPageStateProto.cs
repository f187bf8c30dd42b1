/*
 * Everything shown on one page, keyed by the PageId inherited from IPageToProto: strokes, quiz and
 * speaking state, widgets, app box, downgrade and lasso.
 */
using System.Collections.Generic;
using ProtoBuf;
using Tutor.Foundation.Proto.CommonProto;

namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 页码状态
    /// </summary>
    public interface IPageStateProto : IPageToProto, IExtensible
    {
        /// <summary>
        /// 笔记信息
        /// </summary>
        IStrokeInfoProto StrokeInfo { get; }

        /// <summary>
        /// Further stroke sets besides StrokeInfo. Each entry carries its own PageId.
        /// </summary>
        List<IStrokeInfoProto> ExtraStrokeInfo { get; }

        SpeakingStateProto SpeakingState { get; }

        /// <summary>
        /// 单题答题状态
        /// </summary>
        ISingleQuestionQuizStateProto SingleQuestionQuizState { get; }

        List<WidgetStateProto> WidgetState { get; }

        AppBoxStateProto AppBoxState { get; }

        /// <summary>
        /// Like LassoState below, this is a concrete proto type, not an interface.
        /// </summary>
        PageStateDowngradeProto Downgrade { get; }

        /// <summary>
        /// 套索状态
        /// </summary>
        LassoStateProto LassoState { get; }
    }
}
