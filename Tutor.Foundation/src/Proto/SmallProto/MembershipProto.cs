/*
 * Declares protobuf-net message contracts for room membership, student online state, chat messages
 * and their send results, page navigation, and page insertion with its result. Each optional
 * scalar is kept in a nullable backing field, so "absent" stays distinct from false, zero or an
 * empty string. A public property reads that field with a default. A Specified property, a
 * ShouldSerialize method and a Reset method all work off the same null test. Required fields use
 * plain backing fields and are always written. SendMessageProto also converts to and from
 * ChatItem. Every class keeps an extension object so unrecognised wire fields survive a decode and
 * re-encode.
 */
using System;
using System.Collections.Generic;
using Tutor.Foundation.Proto.Interface;
using ProtoBuf;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;
using Tutor.Foundation.Proto.Extension;
using Tutor.Foundation.Chat;

namespace Tutor.Foundation.Proto.SmallProto
{
    /// <summary>
    /// Two optional fields back IMembershipProto; because both are nullable underneath, a reader
    /// can tell "no count sent" from a count of zero through UserCountSpecified.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MembershipProto")]
  public class MembershipProto : global::ProtoBuf.IExtensible, IMembershipProto
  {
	
	  
	  
	
	/// <summary>
	/// Null means the field was neither decoded nor assigned; the public getter hides that by
	/// returning false.
	/// </summary>
	private bool? _teacherInRoom;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"teacher_in_room", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool TeacherInRoom
    {
      get { return _teacherInRoom ?? default(bool); }
      set { _teacherInRoom = value; }
    }
    /// <summary>
    /// Reports whether a value is stored. Setting it true on an empty field stores the default, so
    /// the field becomes explicitly present. Setting it false drops the value, and setting it to
    /// its current state changes nothing. Example: on a new object, TeacherInRoomSpecified = true
    /// makes _teacherInRoom false, and the field is then written with value false.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool TeacherInRoomSpecified
    {
      get { return _teacherInRoom != null; }
      set { if (value == (_teacherInRoom== null)) _teacherInRoom = value ? this.TeacherInRoom : (bool?)null; }
    }
    /// <summary>
    /// protobuf-net calls ShouldSerializeX before writing field X, so only fields that hold a value
    /// reach the wire; ResetX clears the field for component-model tooling.
    /// </summary>
    private bool ShouldSerializeTeacherInRoom() { return TeacherInRoomSpecified; }
    private void ResetTeacherInRoom() { TeacherInRoomSpecified = false; }
  
	/// <summary>
	/// TwosComplement writes the int as a plain varint, so a negative count takes ten bytes instead
	/// of a short zigzag encoding.
	/// </summary>
	private int? _userCount;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"user_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int UserCount
    {
      get { return _userCount ?? default(int); }
      set { _userCount = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool UserCountSpecified
    {
      get { return _userCount != null; }
      set { if (value == (_userCount== null)) _userCount = value ? this.UserCount : (int?)null; }
    }
    private bool ShouldSerializeUserCount() { return UserCountSpecified; }
    private void ResetUserCount() { UserCountSpecified = false; }
  
	/// <summary>
	/// Holds wire fields whose numbers match no member. protobuf-net creates it lazily when
	/// createIfMissing is true, and it is written back out on re-serialization.
	/// </summary>
	private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    }

    /// <summary>
    /// Carries one optional flag; field number 1 is what identifies it on the wire, while the
    /// camelCase Name only labels it.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateStudentOnlineTypeProto")]
    public class UpdateStudentOnlineTypeProto : global::ProtoBuf.IExtensible
    {

        private bool? _onBackstage;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"onBackstage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool OnBackstage
        {
            get { return _onBackstage ?? default(bool); }
            set { _onBackstage = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool OnBackstageSpecified
        {
            get { return _onBackstage != null; }
            // Follows the same toggle rule as the other Specified setters: true on an empty field
            // stores false, and false clears the field.
            set { if (value == (_onBackstage == null)) _onBackstage = value ? this.OnBackstage : (bool?)null; }
        }
        private bool ShouldSerializeOnBackstage() { return OnBackstageSpecified; }
        private void ResetOnBackstage() { OnBackstageSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    }

  /// <summary>
  /// Chat message contract in which Content is the only required field and the other five are
  /// optional, each with its own presence flag.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendMessageProto")]
  [DebuggerDisplay("UserId = {UserId}, Nickname = {Nickname}, Content = {Content}")]
  public class SendMessageProto : global::ProtoBuf.IExtensible, ISendMessageProto
  {

	/// <summary>
	/// Unset means no sender id was sent; UserId then reads as 0, so use UserIdSpecified to tell
	/// the two apart.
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
      set { if (value == (_userId== null)) _userId = value ? this.UserId : (int?)null; }
    }
    private bool ShouldSerializeUserId() { return UserIdSpecified; }
    private void ResetUserId() { UserIdSpecified = false; }
  
	
	/// <summary>
	/// Null means absent, but the getter returns an empty string. Callers must check
	/// NicknameSpecified to tell a missing nickname from an empty one, and setting that flag true
	/// on a null stores "".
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
      set { if (value == (_nickname== null)) _nickname = value ? this.Nickname : (string)null; }
    }
    private bool ShouldSerializeNickname() { return NicknameSpecified; }
    private void ResetNickname() { NicknameSpecified = false; }
  
	/// <summary>
	/// Required field with no null-coalescing getter, so Content reads back as null until it is
	/// assigned or decoded.
	/// </summary>
	private string _content;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
  public string Content
  {
    get { return _content; }
    set { _content = value; }
  }
	/// <summary>
	/// Optional like UserId; reading it while unset yields 0.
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
      set { if (value == (_requestId== null)) _requestId = value ? this.RequestId : (int?)null; }
    }
    private bool ShouldSerializeRequestId() { return RequestIdSpecified; }
    private void ResetRequestId() { RequestIdSpecified = false; }
  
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
      set { if (value == (_messageId== null)) _messageId = value ? this.MessageId : (int?)null; }
    }
    private bool ShouldSerializeMessageId() { return MessageIdSpecified; }
    private void ResetMessageId() { MessageIdSpecified = false; }
  
	/// <summary>
	/// The role travels as a bare int and is copied unchanged into ChatItem.UserRole by ToChatItem.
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
      set { if (value == (_userRole== null)) _userRole = value ? this.UserRole : (int?)null; }
    }
    private bool ShouldSerializeUserRole() { return UserRoleSpecified; }
    private void ResetUserRole() { UserRoleSpecified = false; }
  
	/// <summary>
	/// Same lazily created holder for unrecognised fields as in the other messages.
	/// </summary>
	private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    /// <summary>
    /// Copies six fields from the item. Each one goes through its property setter, so every
    /// optional int becomes Specified and is written even when zero; for example, RequestId 0 is
    /// still sent. A null item.Nickname leaves Nickname unspecified. Extension data already on this
    /// object is not touched.
    /// </summary>
    public void BuildFromChatItem(ChatItem item)
    {
        UserId = item.UserId;
        Nickname = item.Nickname;
        Content = item.Content;
        RequestId = item.RequestId;
        MessageId = item.MessageId;
        UserRole = item.UserRole;
    }

    /// <summary>
    /// Builds a display item. The nickname comes from the FormatedUserName extension rather than
    /// the raw Nickname, RequestId and MessageId are not carried over, and both ban flags are
    /// forced to false.
    /// </summary>
    public ChatItem ToChatItem()
    {
        return new ChatItem
        {
            UserRole = UserRole,
            Nickname = this.FormatedUserName(),
            Content = Content,
            UserId = UserId,
            IsBaned = false,
            IsBanInfo = false
        };
    }
    /// <summary>
    /// MessageProt中没有这个字段，暂时留空，避免WhiteboardTeam的Messagecenter的类和ProtobufMessageCenter类型不匹配
    /// </summary>
    public int TeamId
    {
        // The getter always returns -1 and the setter discards its value, so an assignment never
        // persists; the property has no ProtoMember attribute and is never serialized.
        get
        {
            return -1;
        }
        set
        {

        }
    }
  }

  /// <summary>
  /// RequestId and Result are required plain ints, always written and read as 0 when never
  /// assigned; only MessageId is optional.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendMessageResultProto")]
  public class SendMessageResultProto : global::ProtoBuf.IExtensible
  {
	private int _requestId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"request_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
  public int RequestId
  {
    get { return _requestId; }
    set { _requestId = value; }
  }
	private int _result;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
  public int Result
  {
    get { return _result; }
    set { _result = value; }
  }
	/// <summary>
	/// A decoded message without message_id leaves this null, so check MessageIdSpecified before
	/// trusting a MessageId of 0.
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
      set { if (value == (_messageId== null)) _messageId = value ? this.MessageId : (int?)null; }
    }
    private bool ShouldSerializeMessageId() { return MessageIdSpecified; }
    private void ResetMessageId() { MessageIdSpecified = false; }
  
	private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

  }

  /// <summary>
  /// Holds a single required page id, so an encoded instance always contains field 1.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PageToProto")]
  public class PageToProto : global::ProtoBuf.IExtensible
  {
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
  /// page_id is field 2 here but field 1 in PageToProto, so field numbers are not interchangeable
  /// between the two messages.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PageToResultProto")]
  public class PageToResultProto : global::ProtoBuf.IExtensible
  {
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
  /// Id and Type are required; ResourceId, ResourceIndex and GroupId are optional with presence
  /// flags, and WidgetConfig is a repeated list.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PageProto")]
  [DebuggerDisplay("PageId = {Id}")]
  public class PageProto : global::ProtoBuf.IExtensible, IPageProto
  {
	private int _id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
  public int Id
  {
    get { return _id; }
    set { _id = value; }
  }
	private int _type;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
  public int Type
  {
    get { return _type; }
    set { _type = value; }
  }
	/// <summary>
	/// Uses the same string pattern as Nickname: null means absent, and reading it while absent
	/// gives "".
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
      set { if (value == (_resourceId== null)) _resourceId = value ? this.ResourceId : (string)null; }
    }
    private bool ShouldSerializeResourceId() { return ResourceIdSpecified; }
    private void ResetResourceId() { ResourceIdSpecified = false; }
  
	/// <summary>
	/// Unset reads as 0, which is indistinguishable from index 0 unless ResourceIndexSpecified is
	/// checked.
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
      set { if (value == (_resourceIndex== null)) _resourceIndex = value ? this.ResourceIndex : (int?)null; }
    }
    private bool ShouldSerializeResourceIndex() { return ResourceIndexSpecified; }
    private void ResetResourceIndex() { ResourceIndexSpecified = false; }
  
	/// <summary>
	/// Field number 5 is what goes on the wire; the camelCase name differs from the snake_case
	/// names of the other fields only in labelling.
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
      set { if (value == (_groupId== null)) _groupId = value ? this.GroupId : (int?)null; }
    }
    private bool ShouldSerializeGroupId() { return GroupIdSpecified; }
    private void ResetGroupId() { GroupIdSpecified = false; }
  
	/// <summary>
	/// Repeated field starting as an empty list so items can be added to a new instance at once. An
	/// empty list writes nothing, which is why there is no Specified pair; the setter can replace
	/// the list, including with null.
	/// </summary>
	private global::System.Collections.Generic.List<global::Tutor.Foundation.Proto.CommonProto.WidgetConfigProto> _widgetConfig = new global::System.Collections.Generic.List<global::Tutor.Foundation.Proto.CommonProto.WidgetConfigProto>();
		[global::ProtoBuf.ProtoMember(6, Name=@"widgetConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
  public global::System.Collections.Generic.List<global::Tutor.Foundation.Proto.CommonProto.WidgetConfigProto> WidgetConfig
  {
    get { return _widgetConfig; }
    set { _widgetConfig = value; }
  }
  private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

  }

  /// <summary>
  /// Insert request in which CurrentPageId, Page and RequestId are required and only WithStroke is
  /// optional.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InsertPageAfterProto")]
  [ProtoLogging(new string[] { "CurrentPageId", "RequestId"})]
  public class InsertPageAfterProto : global::ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.IInsertPageAfterProto
  {
	private int _currentPageId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"current_page_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
  public int CurrentPageId
  {
    get { return _currentPageId; }
    set { _currentPageId = value; }
  }
	// Nested required message, serialized as an embedded PageProto under field 2.
	private PageProto _page;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"page", DataFormat = global::ProtoBuf.DataFormat.Default)]
  public PageProto Page
  {
    get { return _page; }
    set { _page = value; }
  }
  // The interface view shares the same backing field. The setter casts, so assigning any
  // IPageProto that is not a PageProto throws InvalidCastException, while null passes the cast and
  // clears Page.
  Tutor.Foundation.Proto.Interface.IPageProto Tutor.Foundation.Proto.Interface.IInsertPageAfterProto.Page
  {
    get { return Page; }
    set { Page = (PageProto)value; }
  }
	private int _requestId;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"request_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
  public int RequestId
  {
    get { return _requestId; }
    set { _requestId = value; }
  }
	// Optional flag; leaving it unset and setting it false both read as false, and only
	// WithStrokeSpecified separates them.
	private bool? _withStroke;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"with_stroke", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool WithStroke
    {
      get { return _withStroke ?? default(bool); }
      set { _withStroke = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool WithStrokeSpecified
    {
      get { return _withStroke != null; }
      set { if (value == (_withStroke== null)) _withStroke = value ? this.WithStroke : (bool?)null; }
    }
    private bool ShouldSerializeWithStroke() { return WithStrokeSpecified; }
    private void ResetWithStroke() { WithStrokeSpecified = false; }
  
	private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

  }

  /// <summary>
  /// RequestId and Result are required; PageId is optional, so a result can arrive without a page
  /// id.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InsertPageResultProto")]
  public class InsertPageResultProto : global::ProtoBuf.IExtensible
  {
	private int _requestId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"request_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
  public int RequestId
  {
    get { return _requestId; }
    set { _requestId = value; }
  }
	private int _result;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
  public int Result
  {
    get { return _result; }
    set { _result = value; }
  }
	/// <summary>
	/// Unset means no page id came back, and PageId then reads as 0; check PageIdSpecified first.
	/// </summary>
	private int? _pageId;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"page_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PageId
    {
      get { return _pageId ?? default(int); }
      set { _pageId = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool PageIdSpecified
    {
      get { return _pageId != null; }
      set { if (value == (_pageId== null)) _pageId = value ? this.PageId : (int?)null; }
    }
    private bool ShouldSerializePageId() { return PageIdSpecified; }
    private void ResetPageId() { PageIdSpecified = false; }
  
	/// <summary>
	/// Keeps unknown wire fields of the insert result in the same way as the other messages.
	/// </summary>
	private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

  }
}
