/*
 * Live state of one page, keyed by the PageId inherited from IPageToProto: the main stroke info,
 * further stroke infos, speaking and single-question quiz state, widget states and a downgrade
 * record. Every member here is read-only, and IRoomInfoProto exposes one of these.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using System.Collections.Generic;
    using Tutor.Foundation.Proto.CommonProto;

    public interface IPageStateProto : IPageToProto
    {
        IStrokeInfoProto StrokeInfo { get; }

        List<IStrokeInfoProto> ExtraStrokeInfo { get; }

        SpeakingStateProto SpeakingState { get; }

        ISingleQuestionQuizStateProto SingleQuestionQuizState { get; }

        List<WidgetStateProto> WidgetState { get; }

        PageStateDowngradeProto Downgrade { get; }
    }
}
