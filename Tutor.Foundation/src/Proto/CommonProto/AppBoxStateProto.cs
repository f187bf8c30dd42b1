/*
 * Describes a state as a protobuf message: an optional availability flag and state id tracked for
 * presence through nullable fields, a repeated list of page ids, and an optional nested BizProto.
 * Scalars are written only when assigned, so an explicitly set false or 0 still goes on the wire.
 * An unset scalar reads back as the default and is not sent.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace Tutor.Foundation.Proto.CommonProto
{
  [global::System.Serializable, ProtoContract(Name=@"AppBoxStateProto")]
  public class AppBoxStateProto : IExtensible
  {
		public AppBoxStateProto() {}
		
    private bool? _available;
    [ProtoMember(1, IsRequired = false, Name=@"available", DataFormat = DataFormat.Default)]
    public bool Available
    {
      get { return _available ?? default(bool); }
      set { _available = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool AvailableSpecified
    {
      get { return _available != null; }
      set { if (value == (_available == null)) _available = value ? this.Available : (bool?)null; }
    }
    private bool ShouldSerializeAvailable() { return AvailableSpecified; }
    private void ResetAvailable() { AvailableSpecified = false; }

    private int? _stateId;
    [ProtoMember(2, IsRequired = false, Name=@"stateId", DataFormat = DataFormat.TwosComplement)]
    public int StateId
    {
      get { return _stateId ?? default(int); }
      set { _stateId = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool StateIdSpecified
    {
      get { return _stateId != null; }
      set { if (value == (_stateId == null)) _stateId = value ? this.StateId : (int?)null; }
    }
    private bool ShouldSerializeStateId() { return StateIdSpecified; }
    private void ResetStateId() { StateIdSpecified = false; }

    /// <summary>
    /// Starts as an empty list rather than null, so callers can add entries at once; an empty list
    /// writes no entries for field 3.
    /// </summary>
    private List<int> _pageId = new List<int>();
    [ProtoMember(3, Name=@"pageId", DataFormat = DataFormat.TwosComplement)]
    public List<int> PageId
    {
      get { return _pageId; }
      set { _pageId = value; }
    }

    private BizProto _biz = null;
    /// <summary>
    /// Null is the default, so an unassigned Biz is left out of the output.
    /// </summary>
    [DefaultValue((string)null)]
    [ProtoMember(4, IsRequired = false, Name=@"biz", DataFormat = DataFormat.Default)]
    public BizProto Biz
    {
      get { return _biz; }
      set { _biz = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
