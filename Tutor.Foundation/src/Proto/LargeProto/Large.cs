/*
 * Holds protobuf-net message contracts for starting and ending a class, sending a chat message,
 * moving to a page, and describing a page, plus the result messages that carry back an integer
 * result code. Required fields sit in plain backing fields and are always written. Optional fields
 * sit in nullable backing fields: the getter hides absence behind a default value, the matching
 * Specified property reports and toggles presence, and the ShouldSerialize and Reset methods let
 * the serializer skip fields that were never set. Each class keeps an extension object so fields
 * it does not declare are held rather than dropped. SendMessageProto also converts to and from
 * ChatItem, and PageProto compares pages by Id.
 */
namespace Tutor.Foundation.Proto.LargeProto {
  /// <summary>
  /// Reply carrying a required result code as field 1 and an optional 64-bit start time as field 2.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StartClassResultProto")]
  public class StartClassResultProto : global::ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.IStartClassResultProto
  {

    /// <summary>
    /// Required field with no presence flag, so a result of 0 is written like any other value and
    /// cannot be told apart from one that was never assigned.
    /// </summary>
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Null here means field 2 is absent; any assignment through StartTime, even of 0, makes it
    /// present.
    /// </summary>
    private long? _startTime;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long StartTime
    {
      // Reads 0 when the field is absent, so use StartTimeSpecified to tell a missing start time
      // from an explicit 0.
      get { return _startTime ?? default(long); }
      set { _startTime = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool StartTimeSpecified
    {
      get { return _startTime != null; }
      // Acts only when the requested presence differs from the current one. With _startTime null,
      // setting true stores this.StartTime, which is 0; with _startTime 5, setting true changes
      // nothing and setting false clears it to null.
      set { if (value == (_startTime == null)) _startTime = value ? this.StartTime : (long?)null; }
    }
    /// <summary>
    /// protobuf-net finds these two private methods by their ShouldSerialize and Reset name
    /// prefixes, so renaming them or the property breaks the skip of an absent field.
    /// </summary>
    private bool ShouldSerializeStartTime() { return StartTimeSpecified; }
    private void ResetStartTime() { StartTimeSpecified = false; }
    /// <summary>
    /// Created lazily by Extensible.GetExtensionObject, and only when createIfMissing is true; it
    /// stores fields read from the wire that this contract does not declare.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Request with two optional fields, auto_end and end_time; the ProtoLogging attribute gets an
  /// empty name list here.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EndClassProto")]
  [ProtoLogging(new string[] {  })]
  public class EndClassProto : global::ProtoBuf.IExtensible
  {

    // Nullable so that an explicit false can be sent and told apart from a flag that was never
    // set.
    private bool? _autoEnd;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"auto_end", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool AutoEnd
    {
      // An absent flag reads as false, the same as an explicit false; only AutoEndSpecified
      // separates the two.
      get { return _autoEnd ?? default(bool); }
      set { _autoEnd = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool AutoEndSpecified
    {
      get { return _autoEnd != null; }
      // Setting true on an absent flag stores false, the value the getter already reports; setting
      // false removes the field from the output.
      set { if (value == (_autoEnd == null)) _autoEnd = value ? this.AutoEnd : (bool?)null; }
    }
    private bool ShouldSerializeAutoEnd() { return AutoEndSpecified; }
    private void ResetAutoEnd() { AutoEndSpecified = false; }

    // Optional field 2, written in twos-complement varint form like the other integers here.
    private long? _endTime;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"end_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long EndTime
    {
      get { return _endTime ?? default(long); }
      set { _endTime = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool EndTimeSpecified
    {
      get { return _endTime != null; }
      // Same presence toggle as AutoEndSpecified: setting true while absent stores 0.
      set { if (value == (_endTime == null)) _endTime = value ? this.EndTime : (long?)null; }
    }
    private bool ShouldSerializeEndTime() { return EndTimeSpecified; }
    private void ResetEndTime() { EndTimeSpecified = false; }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Reply pairing a required result code with an optional end time, using the same field numbers
  /// as the request for end_time.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EndClassResultProto")]
  public class EndClassResultProto : global::ProtoBuf.IExtensible
  {

    /// <summary>
    /// Always written, even when 0, because it has no Specified companion.
    /// </summary>
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Absent unless assigned; EndTime then reads 0.
    /// </summary>
    private long? _endTime;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"end_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long EndTime
    {
      get { return _endTime ?? default(long); }
      set { _endTime = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool EndTimeSpecified
    {
      get { return _endTime != null; }
      // Setting true while absent stores 0; setting false clears the value so it is not
      // serialized.
      set { if (value == (_endTime == null)) _endTime = value ? this.EndTime : (long?)null; }
    }
    private bool ShouldSerializeEndTime() { return EndTimeSpecified; }
    private void ResetEndTime() { EndTimeSpecified = false; }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Chat message contract; only content, field 3, is required, and every other field carries its
  /// own presence flag.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendMessageProto")]
  [global::System.Diagnostics.DebuggerDisplay("UserId = {UserId}, Nickname = {Nickname}, Content = {Content}")]
  public class SendMessageProto : global::ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.ISendMessageProto
  {

    /// <summary>
    /// Null means no user id on the wire; UserId then reads 0.
    /// </summary>
    private int? _userId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int UserId
    {
      get { return _userId ?? default(int); }
      set { _userId = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool UserIdSpecified
    {
      get { return _userId != null; }
      set { if (value == (_userId == null)) _userId = value ? this.UserId : (int?)null; }
    }
    private bool ShouldSerializeUserId() { return UserIdSpecified; }
    private void ResetUserId() { UserIdSpecified = false; }

    /// <summary>
    /// For strings the getter turns null into "", but presence still checks the backing field, so
    /// assigning "" marks the field present and writes an empty string, while null leaves it out.
    /// </summary>
    private string _nickname;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Nickname
    {
      get { return _nickname ?? ""; }
      set { _nickname = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool NicknameSpecified
    {
      get { return _nickname != null; }
      // Setting true on an absent nickname stores "", taken from the getter's fallback.
      set { if (value == (_nickname == null)) _nickname = value ? this.Nickname : (string)null; }
    }
    private bool ShouldSerializeNickname() { return NicknameSpecified; }
    private void ResetNickname() { NicknameSpecified = false; }

    /// <summary>
    /// Required and with no fallback, so Content returns null until assigned or read from the wire.
    /// </summary>
    private string _content;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Content
    {
      get { return _content; }
      set { _content = value; }
    }
    /// <summary>
    /// Optional here, while SendMessageResultProto declares its own request_id as required field 1.
    /// </summary>
    private int? _requestId;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"request_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RequestId
    {
      get { return _requestId ?? default(int); }
      set { _requestId = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool RequestIdSpecified
    {
      get { return _requestId != null; }
      set { if (value == (_requestId == null)) _requestId = value ? this.RequestId : (int?)null; }
    }
    private bool ShouldSerializeRequestId() { return RequestIdSpecified; }
    private void ResetRequestId() { RequestIdSpecified = false; }

    /// <summary>
    /// Optional; read as 0 when absent.
    /// </summary>
    private int? _messageId;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"message_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int MessageId
    {
      get { return _messageId ?? default(int); }
      set { _messageId = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool MessageIdSpecified
    {
      get { return _messageId != null; }
      set { if (value == (_messageId == null)) _messageId = value ? this.MessageId : (int?)null; }
    }
    private bool ShouldSerializeMessageId() { return MessageIdSpecified; }
    private void ResetMessageId() { MessageIdSpecified = false; }

    /// <summary>
    /// Optional integer read as 0 when absent; the values it takes are not defined in this
    /// contract.
    /// </summary>
    private int? _userRole;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"user_role", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int UserRole
    {
      get { return _userRole ?? default(int); }
      set { _userRole = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool UserRoleSpecified
    {
      get { return _userRole != null; }
      set { if (value == (_userRole == null)) _userRole = value ? this.UserRole : (int?)null; }
    }
    private bool ShouldSerializeUserRole() { return UserRoleSpecified; }
    private void ResetUserRole() { UserRoleSpecified = false; }

    /// <summary>
    /// Optional; TeamIdSpecified distinguishes a team id of 0 from a missing one.
    /// </summary>
    private int? _teamId;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"team_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int TeamId
    {
      get { return _teamId ?? default(int); }
      set { _teamId = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool TeamIdSpecified
    {
      get { return _teamId != null; }
      set { if (value == (_teamId == null)) _teamId = value ? this.TeamId : (int?)null; }
    }
    private bool ShouldSerializeTeamId() { return TeamIdSpecified; }
    private void ResetTeamId() { TeamIdSpecified = false; }

    /// <summary>
    /// Set only through this property; neither BuildFromChatItem nor ToChatItem reads or writes it.
    /// </summary>
    private string _teamName;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"team_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string TeamName
    {
      get { return _teamName ?? ""; }
      set { _teamName = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool TeamNameSpecified
    {
      get { return _teamName != null; }
      set { if (value == (_teamName == null)) _teamName = value ? this.TeamName : (string)null; }
    }
    private bool ShouldSerializeTeamName() { return TeamNameSpecified; }
    private void ResetTeamName() { TeamNameSpecified = false; }

    /// <summary>
    /// Optional integer, read as 0 when absent.
    /// </summary>
    private int? _styleType;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"style_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int StyleType
    {
      get { return _styleType ?? default(int); }
      set { _styleType = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool StyleTypeSpecified
    {
      get { return _styleType != null; }
      set { if (value == (_styleType == null)) _styleType = value ? this.StyleType : (int?)null; }
    }
    private bool ShouldSerializeStyleType() { return StyleTypeSpecified; }
    private void ResetStyleType() { StyleTypeSpecified = false; }

    /// <summary>
    /// Optional integer, read as 0 when absent.
    /// </summary>
    private int? _richMessageType;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"rich_message_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RichMessageType
    {
      get { return _richMessageType ?? default(int); }
      set { _richMessageType = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool RichMessageTypeSpecified
    {
      get { return _richMessageType != null; }
      set { if (value == (_richMessageType == null)) _richMessageType = value ? this.RichMessageType : (int?)null; }
    }
    private bool ShouldSerializeRichMessageType() { return RichMessageTypeSpecified; }
    private void ResetRichMessageType() { RichMessageTypeSpecified = false; }

    /// <summary>
    /// Same null versus "" rule as Nickname: assigning "" makes the field present.
    /// </summary>
    private string _imageResourceId;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"image_resource_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ImageResourceId
    {
      get { return _imageResourceId ?? ""; }
      set { _imageResourceId = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ImageResourceIdSpecified
    {
      get { return _imageResourceId != null; }
      set { if (value == (_imageResourceId == null)) _imageResourceId = value ? this.ImageResourceId : (string)null; }
    }
    private bool ShouldSerializeImageResourceId() { return ImageResourceIdSpecified; }
    private void ResetImageResourceId() { ImageResourceIdSpecified = false; }

    /// <summary>
    /// Optional; read as 0 when absent.
    /// </summary>
    private int? _imageWidth;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"image_width", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ImageWidth
    {
      get { return _imageWidth ?? default(int); }
      set { _imageWidth = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ImageWidthSpecified
    {
      get { return _imageWidth != null; }
      set { if (value == (_imageWidth == null)) _imageWidth = value ? this.ImageWidth : (int?)null; }
    }
    private bool ShouldSerializeImageWidth() { return ImageWidthSpecified; }
    private void ResetImageWidth() { ImageWidthSpecified = false; }

    /// <summary>
    /// Optional; read as 0 when absent.
    /// </summary>
    private int? _imageHeight;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"image_height", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ImageHeight
    {
      get { return _imageHeight ?? default(int); }
      set { _imageHeight = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ImageHeightSpecified
    {
      get { return _imageHeight != null; }
      set { if (value == (_imageHeight == null)) _imageHeight = value ? this.ImageHeight : (int?)null; }
    }
    private bool ShouldSerializeImageHeight() { return ImageHeightSpecified; }
    private void ResetImageHeight() { ImageHeightSpecified = false; }
    /// <summary>
    /// Lazily created store for undeclared fields, shared by the IExtensible method below.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// Copies every field except TeamName from the chat item through the property setters. Each int
    /// setter stores a non-null value, so after this call all copied numeric fields are marked
    /// present and are serialized even when they hold 0. String fields copied from null stay
    /// absent.
    /// </summary>
    public void BuildFromChatItem(Tutor.Foundation.Chat.ChatItem item)
    {
      UserId = item.UserId;
      Nickname = item.Nickname;
      Content = item.Content;
      // RequestId and MessageId are copied in here, but ToChatItem does not copy them back out.
      RequestId = item.RequestId;
      MessageId = item.MessageId;
      UserRole = item.UserRole;
      TeamId = item.TeamId;
      StyleType = item.StyleType;
      RichMessageType = item.RichMessageType;
      ImageResourceId = item.ImageResourceId;
      ImageWidth = item.ImageWidth;
      ImageHeight = item.ImageHeight;
    }

    /// <summary>
    /// Builds a new ChatItem from this message. The getters supply 0 or "" for absent optional
    /// fields, Content may be null, IsBaned and IsBanInfo are always set to false, and RequestId,
    /// MessageId and TeamName are not carried over.
    /// </summary>
    public Tutor.Foundation.Chat.ChatItem ToChatItem()
    {
      // The nickname is not copied directly; it comes from ProtoFormatExtensions.FormatedUserName
      // applied to this message.
      return new Tutor.Foundation.Chat.ChatItem
      {
        UserRole = UserRole,
        Nickname = Tutor.Foundation.Proto.Extension.ProtoFormatExtensions.FormatedUserName(this),
        Content = Content,
        UserId = UserId,
        IsBaned = false,
        IsBanInfo = false,
        TeamId = TeamId,
        StyleType = StyleType,
        RichMessageType = RichMessageType,
        ImageResourceId = ImageResourceId,
        ImageWidth = ImageWidth,
        ImageHeight = ImageHeight
      };
    }
  }

  /// <summary>
  /// Reply with two required fields, request_id and result, and an optional message_id.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendMessageResultProto")]
  public class SendMessageResultProto : global::ProtoBuf.IExtensible
  {

    /// <summary>
    /// Required field 1, written even when 0.
    /// </summary>
    private int _requestId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"request_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RequestId
    {
      get { return _requestId; }
      set { _requestId = value; }
    }
    /// <summary>
    /// Required field 2, written even when 0.
    /// </summary>
    private int _result;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Optional; reads 0 when the reply carries no message id.
    /// </summary>
    private int? _messageId;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"message_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int MessageId
    {
      get { return _messageId ?? default(int); }
      set { _messageId = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool MessageIdSpecified
    {
      get { return _messageId != null; }
      // Setting true while absent stores 0; setting false clears it.
      set { if (value == (_messageId == null)) _messageId = value ? this.MessageId : (int?)null; }
    }
    private bool ShouldSerializeMessageId() { return MessageIdSpecified; }
    private void ResetMessageId() { MessageIdSpecified = false; }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Request with a single required page id; the ProtoLogging attribute lists the PageId property
  /// name, unlike EndClassProto's empty list.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PageToProto")]
  [ProtoLogging(new string[] { @"PageId" })]
  [global::System.Diagnostics.DebuggerDisplay("PageId = {PageId}")]
  public class PageToProto : global::ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.IPageToProto
  {

    // Required field 1, always written; a page id of 0 is sent like any other.
    private int _pageId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"page_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PageId
    {
      get { return _pageId; }
      set { _pageId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Reply with two required fields, the result code and the page id, both always written.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PageToResultProto")]
  public class PageToResultProto : global::ProtoBuf.IExtensible
  {

    /// <summary>
    /// Field 1 here, whereas the page id is field 2; the request uses field 1 for the page id.
    /// </summary>
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _pageId;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"page_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PageId
    {
      get { return _pageId; }
      set { _pageId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Page description with required id and type, three optional scalar fields and a repeated widget
  /// list; equality looks only at Id.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PageProto")]
  [global::System.Diagnostics.DebuggerDisplay("PageId = {Id}")]
  public class PageProto : global::ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.IPageProto, global::System.IEquatable<PageProto>
  {

    /// <summary>
    /// Required field 1; it is also the only value Equals compares.
    /// </summary>
    private int _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Required field 2, always written; its meaning is not defined here.
    /// </summary>
    private int _type;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// Optional string; assigning "" marks it present, while null leaves it out.
    /// </summary>
    private string _resourceId;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"resource_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ResourceId
    {
      get { return _resourceId ?? ""; }
      set { _resourceId = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ResourceIdSpecified
    {
      get { return _resourceId != null; }
      set { if (value == (_resourceId == null)) _resourceId = value ? this.ResourceId : (string)null; }
    }
    private bool ShouldSerializeResourceId() { return ResourceIdSpecified; }
    private void ResetResourceId() { ResourceIdSpecified = false; }

    /// <summary>
    /// Optional; reads 0 when absent.
    /// </summary>
    private int? _resourceIndex;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"resource_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ResourceIndex
    {
      get { return _resourceIndex ?? default(int); }
      set { _resourceIndex = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ResourceIndexSpecified
    {
      get { return _resourceIndex != null; }
      set { if (value == (_resourceIndex == null)) _resourceIndex = value ? this.ResourceIndex : (int?)null; }
    }
    private bool ShouldSerializeResourceIndex() { return ResourceIndexSpecified; }
    private void ResetResourceIndex() { ResourceIndexSpecified = false; }
    
    /// <summary>
    /// The wire name is groupId in camelCase, unlike the snake_case names elsewhere; it must match
    /// the schema name for name-based formats.
    /// </summary>
    private int? _groupId;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"groupId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int GroupId
    {
      get { return _groupId ?? default(int); }
      set { _groupId = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool GroupIdSpecified
    {
      get { return _groupId != null; }
      // Setting true while absent stores 0; setting false clears it.
      set { if (value == (_groupId == null)) _groupId = value ? this.GroupId : (int?)null; }
    }
    private bool ShouldSerializeGroupId() { return GroupIdSpecified; }
    private void ResetGroupId() { GroupIdSpecified = false; }

    /// <summary>
    /// Repeated field 6 starts as an empty list and has no presence flag; an empty list writes
    /// nothing. protobuf-net appends items it reads to the existing list, so deserializing into an
    /// instance that already holds widgets adds to them.
    /// </summary>
    private global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.WidgetConfigProto> _widgetConfig = new global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.WidgetConfigProto>();
    [global::ProtoBuf.ProtoMember(6, Name=@"widgetConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.WidgetConfigProto> WidgetConfig
    {
      get { return _widgetConfig; }
      set { _widgetConfig = value; }
    }
  
    /// <summary>
    /// Lazily created holder for fields read from the wire that this contract does not declare.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// Compares by Id alone, ignoring type, resources, group and widgets. Two pages with Id 3 but
    /// Type 1 and Type 2 compare equal.
    /// </summary>
    public bool Equals(PageProto other)
    {
      // With other null, other?.Id is a null int?, and comparing Id with null yields false, so
      // null is never equal.
      return Id == other?.Id;
    }
  }
}
