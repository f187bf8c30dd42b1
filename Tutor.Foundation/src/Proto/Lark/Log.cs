/*
 * Declares protobuf-net message contracts that nest into one PostData message. PostData holds a
 * Header, which has required device and user fields plus a repeated KeyValue list. It also holds
 * an Entry, which has required url, type, timestamp and sequence fields, a repeated KeyValue list
 * and several optional typed value fields. KeyValue is the shared string pair used by both lists.
 * Optional scalars keep a nullable backing field, so "never set" and "set to zero" stay distinct,
 * and expose that state through a Specified property and a ShouldSerialize/Reset pair that
 * protobuf-net consults when writing.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using ProtoBuf;
namespace Tutor.Foundation.Proto.Lark
{
  /// <summary>
  /// String pair used as each element of Header.Extensions and Entry.Properties. Nothing here stops
  /// two pairs from sharing a Key, and a list keeps the pairs in the order they were added.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"KeyValue")]
  public class KeyValue : global::ProtoBuf.IExtensible
  {
    public KeyValue() {}
    
    private string _key;
    /// <summary>
    /// Members are identified on the wire by field number, not by property name, so renumbering a
    /// member breaks decoding of data written with the old number.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Key
    {
      get { return _key; }
      set { _key = value; }
    }

    private string _value;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Value
    {
      get { return _value; }
      set { _value = value; }
    }

    /// <summary>
    /// Lazily created store for fields whose numbers this contract does not declare; protobuf-net
    /// fills it on read and writes it back, so unknown fields survive a decode followed by an
    /// encode.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit interface implementation: the library helper creates the store on first request
    /// only when createIfMissing is true; otherwise it returns whatever is held, which may be null.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Every scalar here is marked required, so protobuf-net writes it even when it holds its type's
  /// default; for example, a Device of 0 still puts tag 2 on the wire.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"Header")]
  public class Header : global::ProtoBuf.IExtensible
  {
    public Header() {}
    
    private long _userId;
    /// <summary>
    /// TwosComplement encodes the value as a plain varint, so a negative UserId takes ten bytes on
    /// the wire rather than the short form ZigZag would give.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long UserId
    {
      get { return _userId; }
      set { _userId = value; }
    }

    private int _device;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"device", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Device
    {
      get { return _device; }
      set { _device = value; }
    }

    private string _deviceId;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name=@"deviceId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string DeviceId
    {
      get { return _deviceId; }
      set { _deviceId = value; }
    }

    private string _osVersion;
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = true, Name=@"osVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string OsVersion
    {
      get { return _osVersion; }
      set { _osVersion = value; }
    }

    private string _appVersion;
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = true, Name=@"appVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string AppVersion
    {
      get { return _appVersion; }
      set { _appVersion = value; }
    }

    private string _model;
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = true, Name=@"model", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Model
    {
      get { return _model; }
      set { _model = value; }
    }

    private string _manufacturer;
    [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = true, Name=@"manufacturer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Manufacturer
    {
      get { return _manufacturer; }
      set { _manufacturer = value; }
    }

    private string _operator;
    [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = true, Name=@"operator", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Operator
    {
      get { return _operator; }
      set { _operator = value; }
    }

    private string _phoneNumber;
    [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = true, Name=@"phoneNumber", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string PhoneNumber
    {
      get { return _phoneNumber; }
      set { _phoneNumber = value; }
    }

    private double _screenSize;
    [global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = true, Name=@"screenSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public double ScreenSize
    {
      get { return _screenSize; }
      set { _screenSize = value; }
    }

    private double _screenWidth;
    [global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = true, Name=@"screenWidth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public double ScreenWidth
    {
      get { return _screenWidth; }
      set { _screenWidth = value; }
    }

    private double _screenHeight;
    [global::ProtoBuf.ProtoMemberAttribute(12, IsRequired = true, Name=@"screenHeight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public double ScreenHeight
    {
      get { return _screenHeight; }
      set { _screenHeight = value; }
    }

    private string _imei;
    [global::ProtoBuf.ProtoMemberAttribute(13, IsRequired = true, Name=@"imei", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Imei
    {
      get { return _imei; }
      set { _imei = value; }
    }

    private int _productId;
    [global::ProtoBuf.ProtoMemberAttribute(14, IsRequired = true, Name=@"productId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ProductId
    {
      get { return _productId; }
      set { _productId = value; }
    }

    private int _net;
    [global::ProtoBuf.ProtoMemberAttribute(15, IsRequired = true, Name=@"net", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Net
    {
      get { return _net; }
      set { _net = value; }
    }
    
    /// <summary>
    /// Starts as an empty list, so callers can Add without a null check, and decoding appends one
    /// element per tag 16 item. Assigning null through the setter removes that guarantee.
    /// </summary>
    private List<KeyValue> _extensions = new List<KeyValue>();
    /// <summary>
    /// Repeated members carry no IsRequired; an empty list writes nothing at all.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(16, Name=@"extensions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<KeyValue> Extensions
    {
      get { return _extensions; }
      set { _extensions = value; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Tags 1 to 4 are required, tag 5 is a repeated KeyValue list and tags 6 to 13 are optional. No
  /// member ties ValueType to which value field is filled: each optional field is stored and
  /// written on its own, so several may be present at once.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"Entry")]
  public class Entry : global::ProtoBuf.IExtensible
  {
    public Entry() {}
    
    private string _url;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"url", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Url
    {
      get { return _url; }
      set { _url = value; }
    }

    private int _type;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Type
    {
      get { return _type; }
      set { _type = value; }
    }

    private long _timestamp;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long Timestamp
    {
      get { return _timestamp; }
      set { _timestamp = value; }
    }

    private long _seqId;
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = true, Name=@"seqId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long SeqId
    {
      get { return _seqId; }
      set { _seqId = value; }
    }
    
    private List<KeyValue> _properties = new List<KeyValue>();
    [global::ProtoBuf.ProtoMemberAttribute(5, Name=@"properties", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<KeyValue> Properties
    {
      get { return _properties; }
      set { _properties = value; }
    }

    /// <summary>
    /// Null means the field is absent on the wire; any stored value, even 0, means it is present.
    /// </summary>
    private int? _valueType;
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"valueType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ValueType
    {
      // Reading an absent field yields 0, so the getter alone cannot tell absent from zero;
      // ValueTypeSpecified does. Any assignment, including 0, makes the field present.
      get { return _valueType ?? default(int); }
      set { _valueType = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ValueTypeSpecified
    {
      get { return _valueType != null; }
      // Acts only when the request differs from the current state. Setting true while null stores
      // the getter's 0, so the field becomes present with value 0. Setting false while present
      // resets it to null. Setting true while present, or false while absent, changes nothing, so
      // an existing value is never overwritten.
      set { if (value == (_valueType == null)) _valueType = value ? this.ValueType : (int?)null; }
    }
    /// <summary>
    /// protobuf-net finds this method and ResetValueType by naming convention; it skips tag 6 when
    /// this returns false. The same pairing repeats for every optional field below.
    /// </summary>
    private bool ShouldSerializeValueType() { return ValueTypeSpecified; }
    private void ResetValueType() { ValueTypeSpecified = false; }
    
    private int? _intValue;
    [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"intValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int IntValue
    {
      get { return _intValue ?? default(int); }
      set { _intValue = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool IntValueSpecified
    {
      get { return _intValue != null; }
      set { if (value == (_intValue == null)) _intValue = value ? this.IntValue : (int?)null; }
    }
    private bool ShouldSerializeIntValue() { return IntValueSpecified; }
    private void ResetIntValue() { IntValueSpecified = false; }
    
    private long? _longValue;
    [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"longValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long LongValue
    {
      get { return _longValue ?? default(long); }
      set { _longValue = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool LongValueSpecified
    {
      get { return _longValue != null; }
      set { if (value == (_longValue == null)) _longValue = value ? this.LongValue : (long?)null; }
    }
    private bool ShouldSerializeLongValue() { return LongValueSpecified; }
    private void ResetLongValue() { LongValueSpecified = false; }
    
    private double? _doubleValue;
    [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"doubleValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public double DoubleValue
    {
      get { return _doubleValue ?? default(double); }
      set { _doubleValue = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool DoubleValueSpecified
    {
      get { return _doubleValue != null; }
      set { if (value == (_doubleValue == null)) _doubleValue = value ? this.DoubleValue : (double?)null; }
    }
    private bool ShouldSerializeDoubleValue() { return DoubleValueSpecified; }
    private void ResetDoubleValue() { DoubleValueSpecified = false; }
    
    private bool? _boolValue;
    /// <summary>
    /// Default format for a bool writes a varint of 0 or 1.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = false, Name=@"boolValue", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool BoolValue
    {
      get { return _boolValue ?? default(bool); }
      set { _boolValue = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool BoolValueSpecified
    {
      get { return _boolValue != null; }
      set { if (value == (_boolValue == null)) _boolValue = value ? this.BoolValue : (bool?)null; }
    }
    private bool ShouldSerializeBoolValue() { return BoolValueSpecified; }
    private void ResetBoolValue() { BoolValueSpecified = false; }
    
    private string _strValue;
    [global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = false, Name=@"strValue", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string StrValue
    {
      // Unlike the other getters, this falls back to an empty string, so StrValue never returns
      // null. StrValueSpecified still treats null as absent, and assigning null through the setter
      // makes the field absent again.
      get { return _strValue ?? ""; }
      set { _strValue = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool StrValueSpecified
    {
      get { return _strValue != null; }
      // Setting true while null stores the getter's empty string, so the field is written as
      // present with zero length.
      set { if (value == (_strValue == null)) _strValue = value ? this.StrValue : null; }
    }
    private bool ShouldSerializeStrValue() { return StrValueSpecified; }
    private void ResetStrValue() { StrValueSpecified = false; }
    
    private long? _duration;
    [global::ProtoBuf.ProtoMemberAttribute(12, IsRequired = false, Name=@"duration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long Duration
    {
      get { return _duration ?? default(long); }
      set { _duration = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool DurationSpecified
    {
      get { return _duration != null; }
      set { if (value == (_duration == null)) _duration = value ? this.Duration : (long?)null; }
    }
    private bool ShouldSerializeDuration() { return DurationSpecified; }
    private void ResetDuration() { DurationSpecified = false; }
    
    private int? _logLevel;
    [global::ProtoBuf.ProtoMemberAttribute(13, IsRequired = false, Name=@"logLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int LogLevel
    {
      get { return _logLevel ?? default(int); }
      set { _logLevel = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool LogLevelSpecified
    {
      get { return _logLevel != null; }
      set { if (value == (_logLevel == null)) _logLevel = value ? this.LogLevel : (int?)null; }
    }
    private bool ShouldSerializeLogLevel() { return LogLevelSpecified; }
    private void ResetLogLevel() { LogLevelSpecified = false; }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Wraps one Header and one Entry, each written as a length-delimited nested message under tags 1
  /// and 2. The constructor creates neither, so Head and Entry are null after new PostData() until
  /// they are assigned.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"PostData")]
  public class PostData : global::ProtoBuf.IExtensible
  {
    public PostData() {}
    
    private Header _head;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"head", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Header Head
    {
      get { return _head; }
      set { _head = value; }
    }

    private Entry _entry;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"entry", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Entry Entry
    {
      get { return _entry; }
      set { _entry = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
