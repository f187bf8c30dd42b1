/*
 * Declares protobuf-net message contracts for role play data. RolePlayStateProto holds an optional
 * availability flag and a repeated list of items. Each item carries an optional index and an
 * optional nested UserEntryProto. Three smaller messages carry a page id, and two of them also
 * carry an index or an index and a user id. Every scalar is optional and kept in a nullable field,
 * so 0 or false stays distinguishable from absent through the matching Specified property. A
 * static extension method maps SingleQuestionQuizStatus values onto
 * CommonProto.CommonEnglishQuizStatus.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using ProtoBuf;
namespace Tutor.Foundation.Proto.SmallProto
{
  /// <summary>
  /// Pairs an optional Available flag with a repeated Item list; the list starts empty and grows by
  /// one element for each tag 2 item decoded.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"RolePlayStateProto")]
  public class RolePlayStateProto : global::ProtoBuf.IExtensible
  {
    public RolePlayStateProto() {}
    
    private bool? _available;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"available", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool Available
    {
      // Returns false both when the flag is absent and when it was sent as false;
      // AvailableSpecified tells the two apart.
      get { return _available ?? default(bool); }
      set { _available = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool AvailableSpecified
    {
      get { return _available != null; }
      // Acts only when the request differs from the current state. Setting true while null stores
      // false, so the flag becomes present with value false. Setting false while present resets it
      // to null. Any other combination changes nothing.
      set { if (value == (_available == null)) _available = value ? this.Available : (bool?)null; }
    }
    /// <summary>
    /// protobuf-net finds this method through the ShouldSerialize naming convention, so an unset
    /// Available writes nothing for tag 1.
    /// </summary>
    private bool ShouldSerializeAvailable() { return AvailableSpecified; }
    private void ResetAvailable() { AvailableSpecified = false; }
    
    /// <summary>
    /// Element order is kept on the wire; nothing here checks that an item's Index matches its
    /// position in the list or is unique.
    /// </summary>
    private List<RolePlayItemProto> _item = new List<RolePlayItemProto>();
    [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"item", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<RolePlayItemProto> Item
    {
      get { return _item; }
      set { _item = value; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"RolePlayItemProto")]
  public class RolePlayItemProto : global::ProtoBuf.IExtensible
  {
    public RolePlayItemProto() {}
    
    private int? _index;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Index
    {
      get { return _index ?? default(int); }
      set { _index = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool IndexSpecified
    {
      get { return _index != null; }
      set { if (value == (_index == null)) _index = value ? this.Index : (int?)null; }
    }
    private bool ShouldSerializeIndex() { return IndexSpecified; }
    private void ResetIndex() { IndexSpecified = false; }
    
    /// <summary>
    /// Reference-typed optional member: null means absent, and DefaultValue(null) declares null as
    /// its default. A non-null UserEntryProto is written as a nested message under tag 2.
    /// </summary>
    private UserEntryProto _user = null;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public UserEntryProto User
    {
      get { return _user; }
      set { _user = value; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Holds three independent optional ints, and only those whose Specified flag is true are
  /// written. For example, PageId = 0 is sent while an untouched Index is not.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"ApproveRolePlayProto")]
  public class ApproveRolePlayProto : global::ProtoBuf.IExtensible
  {
    public ApproveRolePlayProto() {}
    
    private int? _pageId;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"pageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
      set { if (value == (_pageId == null)) _pageId = value ? this.PageId : (int?)null; }
    }
    private bool ShouldSerializePageId() { return PageIdSpecified; }
    private void ResetPageId() { PageIdSpecified = false; }
    
    private int? _index;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Index
    {
      get { return _index ?? default(int); }
      set { _index = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool IndexSpecified
    {
      get { return _index != null; }
      set { if (value == (_index == null)) _index = value ? this.Index : (int?)null; }
    }
    private bool ShouldSerializeIndex() { return IndexSpecified; }
    private void ResetIndex() { IndexSpecified = false; }
    
    /// <summary>
    /// Declared as a 32-bit int and written as a plain varint, so a negative value still takes ten
    /// bytes on the wire.
    /// </summary>
    private int? _userId;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Uses the same tag 1 PageId and tag 2 Index layout as ApproveRolePlayProto, without the user
  /// id.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"RemoveRolePlayProto")]
  public class RemoveRolePlayProto : global::ProtoBuf.IExtensible
  {
    public RemoveRolePlayProto() {}
    
    private int? _pageId;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"pageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
      set { if (value == (_pageId == null)) _pageId = value ? this.PageId : (int?)null; }
    }
    private bool ShouldSerializePageId() { return PageIdSpecified; }
    private void ResetPageId() { PageIdSpecified = false; }
    
    private int? _index;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Index
    {
      get { return _index ?? default(int); }
      set { _index = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool IndexSpecified
    {
      get { return _index != null; }
      set { if (value == (_index == null)) _index = value ? this.Index : (int?)null; }
    }
    private bool ShouldSerializeIndex() { return IndexSpecified; }
    private void ResetIndex() { IndexSpecified = false; }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Has a single PageId field, so an instance that is created and never assigned serialises to
  /// zero bytes.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"RemoveAllRolePlayProto")]
  public class RemoveAllRolePlayProto : global::ProtoBuf.IExtensible
  {
    public RemoveAllRolePlayProto() {}
    
    private int? _pageId;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"pageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
      set { if (value == (_pageId == null)) _pageId = value ? this.PageId : (int?)null; }
    }
    private bool ShouldSerializePageId() { return PageIdSpecified; }
    private void ResetPageId() { PageIdSpecified = false; }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

    #region Extensions
        /// <summary>
        /// Provide aditional functionality for
        /// <see cref="SmallProto.SingleQuestionQuizStatus"/> protobuf data type.
        /// </summary>
        public static class SingleQuestionQuizStatusExtensions
        {
            /// <summary>
            /// Convert <see cref="SmallProto.SingleQuestionQuizStatus"/> to <see cref="CommonProto.CommonEnglishQuizStatus"/>
            /// </summary>
            /// <param name="status">The <see cref="SmallProto.SingleQuestionQuizStatus"/> protobuf data type to be converted to <see cref="CommonProto.CommonEnglishQuizStatus"/></param>
            /// <returns>The corresponding <see cref="CommonProto.CommonEnglishQuizStatus"/> protobuf data type of <see cref="SmallProto.SingleQuestionQuizStatus"/></returns>
            public static CommonProto.CommonEnglishQuizStatus ToCommonEnglishQuizStatus(this SingleQuestionQuizStatus status)
            {
                // Maps each named status one to one onto its counterpart; for example, Ing becomes
                // Started and End becomes Ended.
                switch (status)
                {
                    // Init maps to NoQuiz, the same result as the default branch.
                    case SingleQuestionQuizStatus.Init:
                        return CommonProto.CommonEnglishQuizStatus.NoQuiz;
                    case SingleQuestionQuizStatus.Ing:
                        return CommonProto.CommonEnglishQuizStatus.Started;
                    case SingleQuestionQuizStatus.Stopped:
                        return CommonProto.CommonEnglishQuizStatus.Stopped;
                    case SingleQuestionQuizStatus.Published:
                        return CommonProto.CommonEnglishQuizStatus.Published;
                    case SingleQuestionQuizStatus.End:
                        return CommonProto.CommonEnglishQuizStatus.Ended;
                    // Any other value, such as an integer cast to the enum that names no member,
                    // falls back to NoQuiz instead of throwing, so callers cannot tell it apart
                    // from Init.
                    default:
                        return CommonProto.CommonEnglishQuizStatus.NoQuiz;
                }
            }
        }
    #endregion
}
