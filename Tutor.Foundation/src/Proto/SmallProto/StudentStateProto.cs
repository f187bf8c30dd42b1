/*
 * Records four optional yes/no flags for a student, hands up, on mic, ban and on backstage, as
 * protobuf-net fields 1 to 4. Each flag uses a nullable backing field so an unsent flag is
 * distinct from false. The public getter reports false in both cases, and the matching Specified
 * property and ShouldSerialize and Reset methods expose and control that difference. Unknown wire
 * fields are kept in an extension object.
 */
using System;
using System.ComponentModel;
using Tutor.Foundation.Util;
using ProtoBuf;

namespace Tutor.Foundation.Proto.SmallProto
{
  [global::ProtoBuf.ProtoContract(Name=@"StudentStateProto")]
  [global::System.Serializable]
  public partial class StudentStateProto : global::ProtoBuf.IExtensible
  {
    public StudentStateProto() {}
    
    /// <summary>
    /// Null when field 1 is absent; HandsUp then reads false, so only HandsUpSpecified tells an
    /// absent flag from an explicit false.
    /// </summary>
    private bool? _handsUp;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"handsUp", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool HandsUp
    {
      get { return _handsUp ?? default(bool); }
      set { _handsUp = value; }
    }
    /// <summary>
    /// The setter acts only when the requested state differs from the current one: true on an unset
    /// flag stores false, and false on a set flag clears it, e.g. _handsUp true, then set false
    /// -&gt; null, after which HandsUp reads false.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HandsUpSpecified
    {
      get { return this._handsUp != null; }
      set { if (value == (this._handsUp == null)) this._handsUp = value ? this.HandsUp : (bool?)null; }
    }
    /// <summary>
    /// protobuf-net looks up these methods by name, so field 1 is written only while set; the same
    /// pattern repeats for OnMic, Ban and OnBackstage below.
    /// </summary>
    private bool ShouldSerializeHandsUp() { return HandsUpSpecified; }
    private void ResetHandsUp() { HandsUpSpecified = false; }

    private bool? _onMic;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"onMic", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool OnMic
    {
      get { return _onMic ?? default(bool); }
      set { _onMic = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool OnMicSpecified
    {
      get { return this._onMic != null; }
      set { if (value == (this._onMic == null)) this._onMic = value ? this.OnMic : (bool?)null; }
    }
    private bool ShouldSerializeOnMic() { return OnMicSpecified; }
    private void ResetOnMic() { OnMicSpecified = false; }

    private bool? _ban;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ban", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool Ban
    {
      get { return _ban ?? default(bool); }
      set { _ban = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool BanSpecified
    {
      get { return this._ban != null; }
      set { if (value == (this._ban == null)) this._ban = value ? this.Ban : (bool?)null; }
    }
    private bool ShouldSerializeBan() { return BanSpecified; }
    private void ResetBan() { BanSpecified = false; }

    private bool? _onBackstage;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"onBackstage", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool OnBackstage
    {
      get { return _onBackstage ?? default(bool); }
      set { _onBackstage = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool OnBackstageSpecified
    {
      get { return this._onBackstage != null; }
      set { if (value == (this._onBackstage == null)) this._onBackstage = value ? this.OnBackstage : (bool?)null; }
    }
    private bool ShouldSerializeOnBackstage() { return OnBackstageSpecified; }
    private void ResetOnBackstage() { OnBackstageSpecified = false; }
    /// <summary>
    /// Kept by protobuf-net for fields this class does not map; GetExtensionObject creates it only
    /// when createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
