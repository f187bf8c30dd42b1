/*
 * Protobuf-net message for the state of a small lecture room: membership, start and end times, and
 * nested keynote, stage, mic, reward, page, playing, sign-in and full attendance states. Every
 * field is optional on the wire, and an unset field is simply absent from the encoded data. The
 * class also implements IRoomInfoProto, exposing four of these fields through interface types that
 * cast back to the concrete classes when written. CurrentSection and CurrentPageId are read-only
 * values derived from KeynoteInfo and PageState. Unknown fields are kept in the extension object,
 * so they are not lost when a message is read and written again.
 */
using System;
using System.ComponentModel;
using Tutor.Foundation.Util;
using ProtoBuf;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.SmallProto
{
  [global::ProtoBuf.ProtoContract(Name=@"RoomInfoProto")]
  [global::System.Serializable]
  public partial class RoomInfoProto : global::ProtoBuf.IExtensible, IRoomInfoProto
  {
    /// <summary>
    /// protobuf-net builds instances through this parameterless constructor when it deserializes.
    /// </summary>
    public RoomInfoProto() {}

    private MembershipProto _membership;
    /// <summary>
    /// The field numbers, not the property names, identify each field on the wire. A property can
    /// be renamed freely, but changing a number breaks data that was encoded with the old number.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"membership", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(MembershipProto))]
    public MembershipProto Membership
    {
      get { return _membership; }
      set { _membership = value; }
    }
    /// <summary>
    /// 毫秒时间戳
    /// 课堂开始时间
    /// </summary>
    private long? _startTime;
    /// <summary>
    /// ZigZag encodes the value as a protobuf sint64, which keeps small negative values short on
    /// the wire. An unset value reads back as 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"start_time", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public long StartTime
    {
      get { return _startTime ?? default(long); }
      set { _startTime = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool StartTimeSpecified
    {
      get { return this._startTime != null; }
      // Trace: on an unset field, setting true gives true == true, so the field stores StartTime,
      // which is 0. On a set field, setting false gives false == false, so the field is cleared.
      // Any other call leaves the value unchanged.
      set { if (value == (this._startTime == null)) this._startTime = value ? this.StartTime : (long?)null; }
    }
    /// <summary>
    /// protobuf-net finds ShouldSerializeX and ResetX by their names, so these private methods must
    /// keep them.
    /// </summary>
    private bool ShouldSerializeStartTime() { return StartTimeSpecified; }
    private void ResetStartTime() { StartTimeSpecified = false; }

    /// <summary>
    /// 毫秒时间戳
    /// 课堂结束时间
    /// </summary>
    private long? _endTime;
    /// <summary>
    /// This field uses the same ZigZag encoding and nullable handling as StartTime.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"end_time", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public long EndTime
    {
      get { return _endTime ?? default(long); }
      set { _endTime = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool EndTimeSpecified
    {
      get { return this._endTime != null; }
      set { if (value == (this._endTime == null)) this._endTime = value ? this.EndTime : (long?)null; }
    }
    private bool ShouldSerializeEndTime() { return EndTimeSpecified; }
    private void ResetEndTime() { EndTimeSpecified = false; }

    private KeynoteInfoProto _keynoteInfo;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"keynote_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(KeynoteInfoProto))]
    public KeynoteInfoProto KeynoteInfo
    {
      get { return _keynoteInfo; }
      set { _keynoteInfo = value; }
    }

    private StageInfoProto _stageInfo;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"stage_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(StageInfoProto))]
    public StageInfoProto StageInfo
    {
      get { return _stageInfo; }
      set { _stageInfo = value; }
    }

    private RoomMicStateProto _micState;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"mic_state", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(RoomMicStateProto))]
    public RoomMicStateProto MicState
    {
      get { return _micState; }
      set { _micState = value; }
    }

    private RewardStateProto _rewardState;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"reward_state", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(RewardStateProto))]
    public RewardStateProto RewardState
    {
      get { return _rewardState; }
      set { _rewardState = value; }
    }

    private PageStateProto _pageState;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"page_state", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(PageStateProto))]
    public PageStateProto PageState
    {
      get { return _pageState; }
      set { _pageState = value; }
    }

    private global::Tutor.Foundation.Proto.CommonProto.PlayingStateProto _playingState;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"playing_state", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(global::Tutor.Foundation.Proto.CommonProto.PlayingStateProto))]
    public global::Tutor.Foundation.Proto.CommonProto.PlayingStateProto PlayingState
    {
      get { return _playingState; }
      set { _playingState = value; }
    }

    private global::Tutor.Foundation.Proto.CommonProto.SignInStateProto _signInState;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"sign_in_state", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(global::Tutor.Foundation.Proto.CommonProto.SignInStateProto))]
    public global::Tutor.Foundation.Proto.CommonProto.SignInStateProto SignInState
    {
      get { return _signInState; }
      set { _signInState = value; }
    }

    private global::Tutor.Foundation.Proto.CommonProto.FullAttendanceStateProto _fullAttendanceState;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"full_attendance_state", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(global::Tutor.Foundation.Proto.CommonProto.FullAttendanceStateProto))]
    public global::Tutor.Foundation.Proto.CommonProto.FullAttendanceStateProto FullAttendanceState
    {
      get { return _fullAttendanceState; }
      set { _fullAttendanceState = value; }
    }
    /// <summary>
    /// Extensible.GetExtensionObject fills this field only when it is asked to create it, and it
    /// then holds any fields this class does not declare.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    #region IRoomInfoProto Members

    IMembershipProto IRoomInfoProto.Membership
    {
      get { return this._membership; }
      // The cast accepts null or a MembershipProto. Any other IMembershipProto implementation
      // throws InvalidCastException. The other interface setters below follow the same rule.
      set { this._membership = (MembershipProto) value; }
    }

    IStageInfoProto IRoomInfoProto.StageInfo
    {
      get { return this._stageInfo; }
      set { this._stageInfo = (StageInfoProto) value; }
    }

    /// <summary>
    /// The interface member is named PageStateProto, but it reads and writes the same _pageState
    /// field as the PageState property.
    /// </summary>
    IPageStateProto IRoomInfoProto.PageStateProto
    {
      get { return this._pageState; }
      set { this._pageState = (PageStateProto) value; }
    }

    IKeynoteInfoProto IRoomInfoProto.KeynoteInfo
    {
      get { return this._keynoteInfo; }
      set { this._keynoteInfo = (KeynoteInfoProto) value; }
    }

    #endregion

    /// <summary>
    /// Returns null when KeynoteInfo or PageState is null, or when the current page id has no entry
    /// in PageToSections. Checking PageState first keeps CurrentPageId from being read on a null
    /// PageState.
    /// </summary>
    public SectionProto CurrentSection
    {
      get
      {
        if (KeynoteInfo == null || this.PageState == null) return null;
        return KeynoteInfo.PageToSections.ContainsKey(this.CurrentPageId)
                   ? (SectionProto)KeynoteInfo.PageToSections[this.CurrentPageId]
                   : null;
      }
    }

    /// <summary>
    /// Reads PageState.PageId directly, so PageState must be set before this is used.
    /// </summary>
    public int CurrentPageId
    {
      get { return this.PageState.PageId; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

  }
}
