/*
 * Holds one page's saved state as a protobuf-net message: an optional page number, the main stroke
 * data plus any extra stroke sets, per-widget states, and optional sub-messages for speaking,
 * ballot card, single-question quiz, app box, lasso, role play and downgrade data, each under its
 * own field number. Absent sub-messages stay null, while the page number uses a nullable backing
 * field so "not sent" differs from 0. The explicit IPageStateProto members expose three of these
 * fields through interface types, and unknown wire fields are kept in an extension object.
 */
using System;
using System.ComponentModel;
using Tutor.Foundation.Util;
using ProtoBuf;
using System.Collections.Generic;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.SmallProto
{
  [global::ProtoBuf.ProtoContract(Name=@"PageStateProto")]
  [global::System.Serializable]
  [ProtoLogging("PageId")]
  [System.Diagnostics.DebuggerDisplay("PageId = {PageId}")]
  public partial class PageStateProto : global::ProtoBuf.IExtensible, IPageStateProto, IPageToProto
  {
    public PageStateProto() {}
    
    /// <summary>
    /// Null means field 1 was never set or read; the getter then reports 0, so callers that must
    /// tell the two apart check PageIdSpecified instead.
    /// </summary>
    private int? _pageId;
    /// <summary>
    /// ZigZag maps signed values to unsigned before varint writing, e.g. -1 becomes 1 and 1 becomes
    /// 2, so negative page ids stay short on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"pageId", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public int PageId
    {
      get { return _pageId ?? default(int); }
      set { _pageId = value; }
    }
    /// <summary>
    /// The setter acts only when the requested state differs from the current one: _pageId null,
    /// set true -&gt; _pageId 0; _pageId 5, set true -&gt; no change; _pageId 5, set false -&gt;
    /// null.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool PageIdSpecified
    {
      get { return this._pageId != null; }
      set { if (value == (this._pageId == null)) this._pageId = value ? this.PageId : (int?)null; }
    }
    /// <summary>
    /// protobuf-net finds these private ShouldSerialize/Reset methods by name, so field 1 is
    /// written only while it is set, and Reset returns it to the unset state.
    /// </summary>
    private bool ShouldSerializePageId() { return PageIdSpecified; }
    private void ResetPageId() { PageIdSpecified = false; }

    private StrokeInfoProto _strokeInfo;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"strokeInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(StrokeInfoProto))]
    public StrokeInfoProto StrokeInfo
    {
      get { return _strokeInfo; }
      set { _strokeInfo = value; }
    }

    private global::Tutor.Foundation.Proto.CommonProto.SpeakingStateProto _speakingState;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"speakingState", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(global::Tutor.Foundation.Proto.CommonProto.SpeakingStateProto))]
    public global::Tutor.Foundation.Proto.CommonProto.SpeakingStateProto SpeakingState
    {
      get { return _speakingState; }
      set { _speakingState = value; }
    }

    private BallotCardStateProto _ballotCardState;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ballotCardState", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(BallotCardStateProto))]
    public BallotCardStateProto BallotCardState
    {
      get { return _ballotCardState; }
      set { _ballotCardState = value; }
    }

    private SingleQuestionQuizStateProto _singleQuestionQuizState;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"singleQuestionQuizState", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(SingleQuestionQuizStateProto))]
    public SingleQuestionQuizStateProto SingleQuestionQuizState
    {
      get { return _singleQuestionQuizState; }
      set { _singleQuestionQuizState = value; }
    }

    private global::Tutor.Foundation.Proto.CommonProto.AppBoxStateProto _appBoxState;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"appBoxState", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(global::Tutor.Foundation.Proto.CommonProto.AppBoxStateProto))]
    public global::Tutor.Foundation.Proto.CommonProto.AppBoxStateProto AppBoxState
    {
      get { return _appBoxState; }
      set { _appBoxState = value; }
    }

    /// <summary>
    /// Starts as an empty list so deserialized entries can be appended without a null check; the
    /// setter still accepts any list, including null.
    /// </summary>
    private List<StrokeInfoProto> _extraStrokeInfo = new List<StrokeInfoProto>();
    [global::ProtoBuf.ProtoMember(7, Name=@"extraStrokeInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<StrokeInfoProto> ExtraStrokeInfo
    {
      get { return _extraStrokeInfo; }
      set { this._extraStrokeInfo = value; }
    }

    private global::Tutor.Foundation.Proto.CommonProto.LassoStateProto _lassoState;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"lassoState", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(global::Tutor.Foundation.Proto.CommonProto.LassoStateProto))]
    public global::Tutor.Foundation.Proto.CommonProto.LassoStateProto LassoState
    {
      get { return _lassoState; }
      set { _lassoState = value; }
    }

    private RolePlayStateProto _rolePlayState;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"rolePlayState", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(RolePlayStateProto))]
    public RolePlayStateProto RolePlayState
    {
      get { return _rolePlayState; }
      set { _rolePlayState = value; }
    }

    private List<global::Tutor.Foundation.Proto.CommonProto.WidgetStateProto> _widgetState = new List<global::Tutor.Foundation.Proto.CommonProto.WidgetStateProto>();
    [global::ProtoBuf.ProtoMember(10, Name=@"widgetState", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::Tutor.Foundation.Proto.CommonProto.WidgetStateProto> WidgetState
    {
      get { return _widgetState; }
      set { this._widgetState = value; }
    }

    private global::Tutor.Foundation.Proto.CommonProto.PageStateDowngradeProto _downgrade;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"downgrade", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(global::Tutor.Foundation.Proto.CommonProto.PageStateDowngradeProto))]
    public global::Tutor.Foundation.Proto.CommonProto.PageStateDowngradeProto Downgrade
    {
      get { return _downgrade; }
      set { _downgrade = value; }
    }
    /// <summary>
    /// Holds field data protobuf-net read but this class does not map, so it can be written back
    /// out; it is created only when asked for.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    #region IPageStateProto Members

    IStrokeInfoProto IPageStateProto.StrokeInfo
    {
      get { return StrokeInfo; }
    }

    /// <summary>
    /// Copies the list on each call: adding to or removing from the returned list does not change
    /// ExtraStrokeInfo, though the elements are the same objects.
    /// </summary>
    List<IStrokeInfoProto> IPageStateProto.ExtraStrokeInfo
    {
      get { return new List<IStrokeInfoProto>(this.ExtraStrokeInfo); }
    }

    ISingleQuestionQuizStateProto IPageStateProto.SingleQuestionQuizState
    {
      get { return SingleQuestionQuizState; }
    }

    #endregion

    /// <summary>
    /// Delegates to protobuf-net's Extensible helper, which returns the stored extension and, when
    /// createIfMissing is true, creates and stores one first.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

  }
}
