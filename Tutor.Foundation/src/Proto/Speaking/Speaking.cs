/*
 * Declares the protobuf-net messages of a speaking exchange. The upstream message carries a type,
 * optional text, an audio packet with its index and key/value parameters. The downstream message
 * carries a type, score, audio details, status, submit type, debug text and an optional score
 * report. That report nests per-word results, each of which nests per-phone results, so a scored
 * utterance deserialises as a three-level tree. Optional scalars keep nullable backing fields with
 * getters that fall back to zero or empty strings, and the matching Specified and ShouldSerialize
 * members decide whether each field is written.
 */
namespace Tutor.Foundation.Proto.Speaking {

  /// <summary>
  /// A pair of strings sent inside SpeakingUpstreamMessage.Params. Both fields are marked required,
  /// so they are written even when they hold empty strings.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"KeyValue")]
  public class KeyValue : global::ProtoBuf.IExtensible
  {
    public KeyValue() {}
    
    private string _key;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Key
    {
      get { return _key; }
      set { _key = value; }
    }
    private string _value;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Value
    {
      get { return _value; }
      set { _value = value; }
    }

    /// <summary>
    /// Lazily created store for fields that deserialisation does not recognise. GetExtensionObject
    /// creates it only when createIfMissing is true, so it stays null for messages that have no
    /// unknown fields.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Type sits beside the optional members, but nothing in this class ties them together. Any
  /// combination of Text, Packet, PacketIndex and Params can be set whatever the Type.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SpeakingUpstreamMessage")]
  public class SpeakingUpstreamMessage : global::ProtoBuf.IExtensible
  {
    public SpeakingUpstreamMessage() {}
    
    /// <summary>
    /// The backing field starts at 0, which is none of the declared values 1 to 3, so Type must be
    /// assigned for the message to carry a named value.
    /// </summary>
    private SpeakingUpstreamMessage.SpeakingUpstreamMessageType _type;
    /// <summary>
    /// TwosComplement writes the enum as a plain varint, and the numbers 1 to 3 each fit in one
    /// byte.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public SpeakingUpstreamMessage.SpeakingUpstreamMessageType Type
    {
      get { return _type; }
      set { _type = value; }
    }

    /// <summary>
    /// Null means absent, and the getter turns that into an empty string, so an empty Text does not
    /// prove the field was received.
    /// </summary>
    private string _text;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Text
    {
      get { return _text ?? ""; }
      set { _text = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool TextSpecified
    {
      get { return _text != null; }
      // Setting true on an absent field stores the empty string the getter returns, so an empty
      // text then goes on the wire. Setting false drops the text back to null.
      set { if (value == (_text == null)) _text = value ? this.Text : null; }
    }
    /// <summary>
    /// protobuf-net calls this ShouldSerialize method to decide whether to write field 2, so an
    /// unset Text is left out of the message entirely.
    /// </summary>
    private bool ShouldSerializeText() { return TextSpecified; }
    private void ResetText() { TextSpecified = false; }

    /// <summary>
    /// The getter has no fallback here, so Packet reads null when absent, unlike the string members
    /// that return an empty string.
    /// </summary>
    private byte[] _packet;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"packet", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public byte[] Packet
    {
      get { return _packet ?? null; }
      set { _packet = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool PacketSpecified
    {
      get { return _packet != null; }
      // Setting true has no effect while Packet is null, because it stores the same null back.
      // Only assigning real bytes to Packet makes the field present.
      set { if (value == (_packet == null)) _packet = value ? this.Packet : null; }
    }
    private bool ShouldSerializePacket() { return PacketSpecified; }
    private void ResetPacket() { PacketSpecified = false; }

    /// <summary>
    /// The field is nullable so that index 0 can be sent explicitly. PacketIndexSpecified tells a
    /// received 0 from an absent one.
    /// </summary>
    private int? _packetIndex;
    /// <summary>
    /// As a twos-complement varint a negative index takes ten bytes on the wire, while zero and
    /// small positive values take one.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"packetIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PacketIndex
    {
      get { return _packetIndex ?? default(int); }
      set { _packetIndex = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool PacketIndexSpecified
    {
      get { return _packetIndex != null; }
      set { if (value == (_packetIndex == null)) _packetIndex = value ? this.PacketIndex : (int?)null; }
    }
    private bool ShouldSerializePacketIndex() { return PacketIndexSpecified; }
    private void ResetPacketIndex() { PacketIndexSpecified = false; }

    /// <summary>
    /// Repeated field 5 starts as an empty list so deserialisation can add entries to it directly.
    /// The setter swaps in a whole new list, and each KeyValue is written as its own embedded
    /// message in list order.
    /// </summary>
    private global::System.Collections.Generic.List<KeyValue> _params = new global::System.Collections.Generic.List<KeyValue>();
    [global::ProtoBuf.ProtoMember(5, Name=@"params", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<KeyValue> Params
    {
      get { return _params; }
      set { _params = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// The enum values map one to one onto wire numbers 1 to 3. Changing a Value breaks decoding of
    /// messages already encoded with the old numbers.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"SpeakingUpstreamMessageType")]
    public enum SpeakingUpstreamMessageType
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"INIT", Value=1)]
      INIT = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"DATA", Value=2)]
      DATA = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"STOP", Value=3)]
      STOP = 3
    }

  }

  /// <summary>
  /// Which optional members carry data depends on Type, but the class itself accepts any
  /// combination of them.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SpeakingDownstreamMessage")]
  public class SpeakingDownstreamMessage : global::ProtoBuf.IExtensible
  {
    public SpeakingDownstreamMessage() {}

    /// <summary>
    /// This defaults to 0, which matches neither SCORE nor VAD, until Type is assigned or read from
    /// the wire.
    /// </summary>
    private SpeakingDownstreamMessage.SpeakingDownstreamMessageType _type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public SpeakingDownstreamMessage.SpeakingDownstreamMessageType Type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// Null marks an absent score. A received 0 and a missing score both read as 0 through Score,
    /// so check ScoreSpecified to tell them apart.
    /// </summary>
    private double? _score;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public double Score
    {
      get { return _score ?? default(double); }
      set { _score = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ScoreSpecified
    {
      get { return _score != null; }
      // For example, on a fresh message, setting ScoreSpecified to true stores 0.0 so a zero score
      // is written. Setting it to false afterwards clears it again.
      set { if (value == (_score == null)) _score = value ? this.Score : (double?)null; }
    }
    private bool ShouldSerializeScore() { return ScoreSpecified; }
    private void ResetScore() { ScoreSpecified = false; }

    /// <summary>
    /// AudioId, AudioUrl and DebugInfo all follow the same pattern: null means absent and the
    /// getter returns an empty string.
    /// </summary>
    private string _audioId;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"audioId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string AudioId
    {
      get { return _audioId ?? ""; }
      set { _audioId = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool AudioIdSpecified
    {
      get { return _audioId != null; }
      set { if (value == (_audioId == null)) _audioId = value ? this.AudioId : null; }
    }
    private bool ShouldSerializeAudioId() { return AudioIdSpecified; }
    private void ResetAudioId() { AudioIdSpecified = false; }

    private string _audioUrl;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"audioUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string AudioUrl
    {
      get { return _audioUrl ?? ""; }
      set { _audioUrl = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool AudioUrlSpecified
    {
      get { return _audioUrl != null; }
      set { if (value == (_audioUrl == null)) _audioUrl = value ? this.AudioUrl : null; }
    }
    private bool ShouldSerializeAudioUrl() { return AudioUrlSpecified; }
    private void ResetAudioUrl() { AudioUrlSpecified = false; }

    /// <summary>
    /// The 64-bit duration reads 0 when absent, and only AudioDurationSpecified tells that apart
    /// from a real 0.
    /// </summary>
    private long? _audioDuration;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"audioDuration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long AudioDuration
    {
      get { return _audioDuration ?? default(long); }
      set { _audioDuration = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool AudioDurationSpecified
    {
      get { return _audioDuration != null; }
      set { if (value == (_audioDuration == null)) _audioDuration = value ? this.AudioDuration : (long?)null; }
    }
    private bool ShouldSerializeAudioDuration() { return AudioDurationSpecified; }
    private void ResetAudioDuration() { AudioDurationSpecified = false; }

    /// <summary>
    /// Status is an opaque integer that this class attaches no meaning to. It reads 0 when absent.
    /// </summary>
    private int? _status;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Status
    {
      get { return _status ?? default(int); }
      set { _status = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool StatusSpecified
    {
      get { return _status != null; }
      set { if (value == (_status == null)) _status = value ? this.Status : (int?)null; }
    }
    private bool ShouldSerializeStatus() { return StatusSpecified; }
    private void ResetStatus() { StatusSpecified = false; }

    /// <summary>
    /// This nested report in field 7 stays null until one is assigned or received, and nothing is
    /// written for it while it is null.
    /// </summary>
    private ScoreReportProto _scoreReport = null;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"scoreReport", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ScoreReportProto ScoreReport
    {
      get { return _scoreReport; }
      set { _scoreReport = value; }
    }
    private string _debugInfo;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"debugInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string DebugInfo
    {
      get { return _debugInfo ?? ""; }
      set { _debugInfo = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool DebugInfoSpecified
    {
      get { return _debugInfo != null; }
      set { if (value == (_debugInfo == null)) _debugInfo = value ? this.DebugInfo : null; }
    }
    private bool ShouldSerializeDebugInfo() { return DebugInfoSpecified; }
    private void ResetDebugInfo() { DebugInfoSpecified = false; }

    /// <summary>
    /// SubmitType follows the same nullable pattern as Status and reads 0 when absent.
    /// </summary>
    private int? _submitType;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"submitType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int SubmitType
    {
      get { return _submitType ?? default(int); }
      set { _submitType = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool SubmitTypeSpecified
    {
      get { return _submitType != null; }
      set { if (value == (_submitType == null)) _submitType = value ? this.SubmitType : (int?)null; }
    }
    private bool ShouldSerializeSubmitType() { return SubmitTypeSpecified; }
    private void ResetSubmitType() { SubmitTypeSpecified = false; }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// SCORE is 1 and VAD is 2 on the wire. These numbers must stay fixed for existing encoded
    /// messages to decode the same way.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"SpeakingDownstreamMessageType")]
    public enum SpeakingDownstreamMessageType
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"SCORE", Value=1)]
      SCORE = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"VAD", Value=2)]
      VAD = 2
    }
  }

  /// <summary>
  /// Holds the scores for the whole utterance alongside the per-word breakdown in WordReports.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ScoreReportProto")]
  public class ScoreReportProto : global::ProtoBuf.IExtensible
  {
    public ScoreReportProto() {}

    /// <summary>
    /// The list starts empty and gains one WordReportProto for each repeated field 1 entry, in the
    /// order they appear on the wire.
    /// </summary>
    private global::System.Collections.Generic.List<WordReportProto> _wordReports = new global::System.Collections.Generic.List<WordReportProto>();
    [global::ProtoBuf.ProtoMember(1, Name=@"wordReports", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<WordReportProto> WordReports
    {
      get { return _wordReports; }
      set { _wordReports = value; }
    }
    private float? _intonationScore;
    /// <summary>
    /// FixedSize encodes the float as a 4-byte fixed32 value. All three scores use this encoding
    /// and read 0 when absent, so the Specified flags are the only way to see that a score is
    /// missing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"intonationScore", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float IntonationScore
    {
      get { return _intonationScore ?? default(float); }
      set { _intonationScore = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool IntonationScoreSpecified
    {
      get { return _intonationScore != null; }
      // This follows the same toggle rule as the other optional members: setting true on an absent
      // score stores 0f, and setting false clears it.
      set { if (value == (_intonationScore == null)) _intonationScore = value ? this.IntonationScore : (float?)null; }
    }
    private bool ShouldSerializeIntonationScore() { return IntonationScoreSpecified; }
    private void ResetIntonationScore() { IntonationScoreSpecified = false; }

    private float? _fluencyScore;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"fluencyScore", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float FluencyScore
    {
      get { return _fluencyScore ?? default(float); }
      set { _fluencyScore = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool FluencyScoreSpecified
    {
      get { return _fluencyScore != null; }
      set { if (value == (_fluencyScore == null)) _fluencyScore = value ? this.FluencyScore : (float?)null; }
    }
    private bool ShouldSerializeFluencyScore() { return FluencyScoreSpecified; }
    private void ResetFluencyScore() { FluencyScoreSpecified = false; }

    private float? _pronunciationScore;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"pronunciationScore", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float PronunciationScore
    {
      get { return _pronunciationScore ?? default(float); }
      set { _pronunciationScore = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool PronunciationScoreSpecified
    {
      get { return _pronunciationScore != null; }
      set { if (value == (_pronunciationScore == null)) _pronunciationScore = value ? this.PronunciationScore : (float?)null; }
    }
    private bool ShouldSerializePronunciationScore() { return PronunciationScoreSpecified; }
    private void ResetPronunciationScore() { PronunciationScoreSpecified = false; }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Every scalar field is required, so each one is written even when it holds its default value.
  /// Only the Phones list is optional.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"WordReportProto")]
  public class WordReportProto : global::ProtoBuf.IExtensible
  {
    public WordReportProto() {}
    
    private string _name;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// Begin and End are plain ints, and nothing here checks their order or range; the class only
    /// carries the values.
    /// </summary>
    private int _begin;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"begin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Begin
    {
      get { return _begin; }
      set { _begin = value; }
    }
    private int _end;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"end", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int End
    {
      get { return _end; }
      set { _end = value; }
    }
    /// <summary>
    /// Gop and WordScore are both 4-byte floats, and the class applies no range to either.
    /// </summary>
    private float _gop;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"gop", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float Gop
    {
      get { return _gop; }
      set { _gop = value; }
    }
    private float _wordScore;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"wordScore", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float WordScore
    {
      get { return _wordScore; }
      set { _wordScore = value; }
    }
    /// <summary>
    /// Miss and MisPronunciation are separate flags, so this class allows both to be true at once.
    /// </summary>
    private bool _miss;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"miss", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool Miss
    {
      get { return _miss; }
      set { _miss = value; }
    }
    private bool _misPronunciation;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"misPronunciation", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool MisPronunciation
    {
      get { return _misPronunciation; }
      set { _misPronunciation = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;

    /// <summary>
    /// Phones is field 8 even though it is declared after extensionObject. The field number, not
    /// the order in the source, fixes its place in the message.
    /// </summary>
    private global::System.Collections.Generic.List<PhoneReportProto> _phones = new global::System.Collections.Generic.List<PhoneReportProto>();
    [global::ProtoBuf.ProtoMember(8, Name=@"phones", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PhoneReportProto> Phones
    {
      get { return _phones; }
      set { _phones = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// The innermost level of the report tree holds one entry per phone of a word, and all three of
  /// its members are required.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PhoneReportProto")]
  public class PhoneReportProto : global::ProtoBuf.IExtensible
  {
    public PhoneReportProto() {}
    
    private string _name;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }
    private bool _misPronunciation;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"misPronunciation", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool MisPronunciation
    {
      get { return _misPronunciation; }
      set { _misPronunciation = value; }
    }
    /// <summary>
    /// Score is a fixed 4-byte float that reads 0 on a fresh instance.
    /// </summary>
    private float _score;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float Score
    {
      get { return _score; }
      set { _score = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
