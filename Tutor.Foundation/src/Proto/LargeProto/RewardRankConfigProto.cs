/*
 * Carries two optional capability flags, for coin ranking and team score ranking, as a
 * protobuf-net message. Each flag is a nullable bool and reads as false when unset. Only the
 * Specified property can tell an unset flag from an explicit false, and only flags that were set
 * are serialized.
 */
namespace Tutor.Foundation.Proto.LargeProto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RewardRankConfigProto")]
  public class RewardRankConfigProto : global::ProtoBuf.IExtensible
  {
    private bool? _coinRankSupport;
    private bool? _teamScoreRankSupport;
    
    public RewardRankConfigProto() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"coinRankSupport", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool CoinRankSupport
    {
      get { return _coinRankSupport ?? default(bool); }
      // Any assignment, including false, marks the flag as set, so it is serialized from then on.
      set { _coinRankSupport = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool CoinRankSupportSpecified
    {
      get { return _coinRankSupport != null; }
      set { if (value == (_coinRankSupport == null)) _coinRankSupport = value ? this.CoinRankSupport : (bool?)null; }
    }
    /// <summary>
    /// protobuf-net calls ShouldSerialize followed by the member name to decide whether to write
    /// the field, so an unset flag adds no bytes.
    /// </summary>
    private bool ShouldSerializeCoinRankSupport() { return CoinRankSupportSpecified; }
    private void ResetCoinRankSupport() { CoinRankSupportSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"teamScoreRankSupport", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool TeamScoreRankSupport
    {
      get { return _teamScoreRankSupport ?? default(bool); }
      set { _teamScoreRankSupport = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool TeamScoreRankSupportSpecified
    {
      get { return _teamScoreRankSupport != null; }
      set { if (value == (_teamScoreRankSupport == null)) _teamScoreRankSupport = value ? this.TeamScoreRankSupport : (bool?)null; }
    }
    private bool ShouldSerializeTeamScoreRankSupport() { return TeamScoreRankSupportSpecified; }
    /// <summary>
    /// Clearing through the Specified setter returns the flag to null and the getter to false.
    /// </summary>
    private void ResetTeamScoreRankSupport() { TeamScoreRankSupportSpecified = false; }
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
