/*
 * Holds one page's state as a protobuf-net message: an optional page id, optional sub-messages for
 * strokes, quiz, app box, speaking, lasso and downgrade data, and repeated lists of extra strokes
 * and widget states. It also implements IPageStateProto by handing out some members under
 * interface types. The extra-stroke list is copied into a new list on each read through that
 * interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using ProtoBuf;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.LargeProto {
    /// <summary>
    /// The debugger display shows only the page id, not the nested states.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PageStateProto")]
    [ProtoLogging(nameof(PageId))]
    [DebuggerDisplay("PageId = {PageId}")]
    public class PageStateProto : IExtensible, IPageStateProto, IPageToProto {

        private int? _pageId;
        [ProtoMember(1, IsRequired = false, Name = @"pageId", DataFormat = DataFormat.TwosComplement)]
        public int PageId {
            get { return _pageId ?? default(int); }
            set { _pageId = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool PageIdSpecified {
            get { return _pageId != null; }
            set {
                if (value == (_pageId == null))
                    _pageId = value ? PageId : (int?)null;
            }
        }

        private bool ShouldSerializePageId() { return PageIdSpecified; }
        private void ResetPageId() { PageIdSpecified = false; }

        private StrokeInfoProto _strokeInfo;
        [ProtoMember(2, IsRequired = false, Name = @"strokeInfo", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public StrokeInfoProto StrokeInfo {
            get { return _strokeInfo; }
            set { _strokeInfo = value; }
        }

        /// <summary>
        /// Repeated fields start as empty lists, so a fresh instance never reads them as null; when
        /// decoding, protobuf-net adds items to the list that is already there.
        /// </summary>
        private List<StrokeInfoProto> _extraStrokeInfo = new List<StrokeInfoProto>();
        /// <summary>
        /// Tag 6 is declared between tags 2 and 3. Only the number fixes a member's place on the
        /// wire, not the order in code.
        /// </summary>
        [ProtoMember(6, Name = @"extraStrokeInfo", DataFormat = DataFormat.Default)]
        public List<StrokeInfoProto> ExtraStrokeInfo {
            get { return _extraStrokeInfo; }
            set { _extraStrokeInfo = value; }
        }
        /// <summary>
        /// Null sub-messages are not written, and they stay null after reading a message that lacks
        /// them.
        /// </summary>
        private LiveQuizStateProto _liveQuizState;
        [ProtoMember(3, IsRequired = false, Name = @"liveQuizState", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public LiveQuizStateProto LiveQuizState {
            get { return _liveQuizState; }
            set { _liveQuizState = value; }
        }

        private SingleQuestionQuizStateProto _singleQuestionQuizState;
        [ProtoMember(4, IsRequired = false, Name = @"singleQuestionQuizState", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public SingleQuestionQuizStateProto SingleQuestionQuizState {
            get { return _singleQuestionQuizState; }
            set { _singleQuestionQuizState = value; }
        }

        private AppBoxStateProto _appBoxState;
        [ProtoMember(5, IsRequired = false, Name = @"appBoxState", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public AppBoxStateProto AppBoxState {
            get { return _appBoxState; }
            set { _appBoxState = value; }
        }

        private SpeakingStateProto _speakingState;
        [ProtoMember(7, IsRequired = false, Name = @"speakingState", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public SpeakingStateProto SpeakingState {
            get { return _speakingState; }
            set { _speakingState = value; }
        }

        private LassoStateProto _lassoState;
        [ProtoMember(8, IsRequired = false, Name = @"lassoState", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public LassoStateProto LassoState {
            get { return _lassoState; }
            set { _lassoState = value; }
        }

        /// <summary>
        /// Same empty-list start as ExtraStrokeInfo; each widget state becomes one repeated field-9
        /// entry.
        /// </summary>
        private List<WidgetStateProto> _widgetState = new List<WidgetStateProto>();
        [ProtoMember(9, Name = @"widgetState", DataFormat = DataFormat.Default)]
        public List<WidgetStateProto> WidgetState {
            get { return _widgetState; }
            set { _widgetState = value; }
        }

        private PageStateDowngradeProto _downgrade;
        [ProtoMember(10, IsRequired = false, Name = @"downgrade", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public PageStateDowngradeProto Downgrade {
            get { return _downgrade; }
            set { _downgrade = value; }
        }

        private IExtension extensionObject;

        /// <summary>
        /// Explicit implementation, so the extension hook is reachable only through an IExtensible
        /// reference.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Returns StrokeInfo itself under its interface type, which is null when no stroke info
        /// was set or received.
        /// </summary>
        IStrokeInfoProto IPageStateProto.StrokeInfo => StrokeInfo;

        /// <summary>
        /// Builds a new list holding the same element references on every access, so adding or
        /// removing items on the result leaves ExtraStrokeInfo unchanged. If ExtraStrokeInfo has
        /// been set to null, the List constructor throws ArgumentNullException.
        /// </summary>
        List<IStrokeInfoProto> IPageStateProto.ExtraStrokeInfo => new List<IStrokeInfoProto>(ExtraStrokeInfo);

        /// <summary>
        /// Exposes the quiz state under its interface type; it is null when the page carries no
        /// single-question quiz state.
        /// </summary>
        ISingleQuestionQuizStateProto IPageStateProto.SingleQuestionQuizState => SingleQuestionQuizState;
    }
}
