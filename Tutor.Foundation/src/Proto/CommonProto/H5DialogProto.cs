/*
 * Carries a URL path and a string of extra parameters as an optional-field protobuf message. Each
 * string reads as "" when unassigned, and the Specified properties tell an explicit empty string
 * apart from an absent one, so only assigned values are serialized.
 */
using System;
using ProtoBuf;

namespace Tutor.Foundation.Proto.CommonProto
{
  [global::System.Serializable, ProtoContract(Name=@"H5DialogProto")]
  public class H5DialogProto : IExtensible
  {
		public H5DialogProto() {}
		
    private string _urlPath;
    [ProtoMember(1, IsRequired = false, Name=@"urlPath", DataFormat = DataFormat.Default)]
    public string UrlPath
    {
      get { return _urlPath ?? ""; }
      set { _urlPath = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool UrlPathSpecified
    {
      get { return _urlPath != null; }
      // True on an absent path stores "" and makes it present; false drops the value so the field
      // is omitted.
      set { if (value == (_urlPath == null)) _urlPath = value ? this.UrlPath : null; }
    }
    private bool ShouldSerializeUrlPath() { return UrlPathSpecified; }
    private void ResetUrlPath() { UrlPathSpecified = false; }

    private string _extraParams;
    [ProtoMember(2, IsRequired = false, Name=@"extraParams", DataFormat = DataFormat.Default)]
    public string ExtraParams
    {
      get { return _extraParams ?? ""; }
      set { _extraParams = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ExtraParamsSpecified
    {
      get { return _extraParams != null; }
      set { if (value == (_extraParams == null)) _extraParams = value ? this.ExtraParams : null; }
    }
    private bool ShouldSerializeExtraParams() { return ExtraParamsSpecified; }
    private void ResetExtraParams() { ExtraParamsSpecified = false; }

    /// <summary>
    /// Keeps fields the contract does not declare; protobuf-net creates this lazily when it first
    /// needs to store one.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
