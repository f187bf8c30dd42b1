/*
 * Carries a system message as a protobuf message with four optional fields: a 64-bit id, an
 * integer type, the text and a team id. Each field sits in a nullable backing value, so presence
 * is tracked separately from content. The Specified properties expose that presence, and the
 * ShouldSerialize methods, matched by name, make the serializer skip any field never assigned.
 */
using ProtoBuf;

namespace Tutor.Foundation.Proto.CommonProto
{
  [global::System.Serializable, ProtoContract(Name=@"SystemMessageProto")]
  public class SystemMessageProto : IExtensible
  {
		public SystemMessageProto() {}
		
    /// <summary>
    /// A long, unlike the other numeric fields, so ids beyond the int range survive a round trip.
    /// </summary>
    private long? _id;
    [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = DataFormat.TwosComplement)]
    public long Id
    {
      get { return _id ?? default(long); }
      set { _id = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool IdSpecified
    {
      get { return _id != null; }
      // True on an unset id stores 0 as a present value; false clears it so field 1 is omitted.
      // Passing the current state changes nothing.
      set { if (value == (_id == null)) _id = value ? this.Id : (long?)null; }
    }
    private bool ShouldSerializeId() { return IdSpecified; }
    private void ResetId() { IdSpecified = false; }

    private int? _type;
    [ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
    public int Type
    {
      get { return _type ?? default(int); }
      set { _type = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool TypeSpecified
    {
      get { return _type != null; }
      set { if (value == (_type == null)) _type = value ? this.Type : (int?)null; }
    }
    private bool ShouldSerializeType() { return TypeSpecified; }
    private void ResetType() { TypeSpecified = false; }

    private string _message;
    [ProtoMember(3, IsRequired = false, Name=@"message", DataFormat = DataFormat.Default)]
    public string Message
    {
      // Absent text reads as "", so check MessageSpecified to tell it apart from an empty message
      // that was actually sent.
      get { return _message ?? ""; }
      set { _message = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool MessageSpecified
    {
      get { return _message != null; }
      set { if (value == (_message == null)) _message = value ? this.Message : null; }
    }
    private bool ShouldSerializeMessage() { return MessageSpecified; }
    private void ResetMessage() { MessageSpecified = false; }

    private int? _teamId;
    [ProtoMember(4, IsRequired = false, Name=@"teamId", DataFormat = DataFormat.TwosComplement)]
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
      // TeamId follows the same rule, so an explicit team 0 is written while an unassigned one is
      // not.
      set { if (value == (_teamId == null)) _teamId = value ? this.TeamId : (int?)null; }
    }
    private bool ShouldSerializeTeamId() { return TeamIdSpecified; }
    private void ResetTeamId() { TeamIdSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
