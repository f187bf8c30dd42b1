/*
 * Describes which widget feature versions are supported, as a protobuf message. It holds an
 * optional OrgId and SupportedFeatureVersion, both presence-tracked through nullable fields, plus
 * a repeated list of other feature versions. Assigned scalars are written even when zero, while
 * unassigned ones read as 0 and are omitted.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;
using Tutor.Foundation.Proto;

namespace Tutor.Foundation.Proto.Engine
{
  [global::System.Serializable, ProtoContract(Name = @"WidgetFeatureProtocolProto")]
  public class WidgetFeatureProtocolProto : IExtensible
  {
    public WidgetFeatureProtocolProto() { }

    private int? _orgId;
    [ProtoMember(1, IsRequired = false, Name = @"orgId", DataFormat = DataFormat.TwosComplement)]
    public int OrgId
    {
      get { return _orgId ?? default(int); }
      set { _orgId = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool OrgIdSpecified
    {
      get { return _orgId != null; }
      // Changes state only when the requested presence differs: true on an unset OrgId stores 0
      // and marks it present, and false on a set one clears it.
      set { if (value == (_orgId == null)) _orgId = value ? this.OrgId : (int?)null; }
    }
    private bool ShouldSerializeOrgId() { return OrgIdSpecified; }
    private void ResetOrgId() { OrgIdSpecified = false; }

    private int? _supportedFeatureVersion;
    [ProtoMember(2, IsRequired = false, Name = @"supportedFeatureVersion", DataFormat = DataFormat.TwosComplement)]
    public int SupportedFeatureVersion
    {
      get { return _supportedFeatureVersion ?? default(int); }
      set { _supportedFeatureVersion = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool SupportedFeatureVersionSpecified
    {
      get { return _supportedFeatureVersion != null; }
      set { if (value == (_supportedFeatureVersion == null)) _supportedFeatureVersion = value ? this.SupportedFeatureVersion : (int?)null; }
    }
    private bool ShouldSerializeSupportedFeatureVersion() { return SupportedFeatureVersionSpecified; }
    private void ResetSupportedFeatureVersion() { SupportedFeatureVersionSpecified = false; }

    /// <summary>
    /// Initialized empty so entries can be added at once. It has no Specified pair, and an empty
    /// list writes nothing for field 3.
    /// </summary>
    private List<int> _otherFeatureVersion = new List<int>();
    [ProtoMember(3, Name = @"otherFeatureVersion", DataFormat = DataFormat.TwosComplement)]
    public List<int> OtherFeatureVersion
    {
      get { return _otherFeatureVersion; }
      set { _otherFeatureVersion = value; }
    }

    /// <summary>
    /// Holds any received fields this contract does not declare; Extensible.GetExtensionObject
    /// creates it on demand when createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
