/*
 * Declares three protobuf-net message contracts used for usage logging: KeyValue is a string pair,
 * Header describes the user's device and app, and Entry describes one logged event. Header and
 * Entry each carry a repeated KeyValue list for data outside their fixed fields. Every class
 * implements IExtensible and keeps fields it does not recognise, so a message that is read and
 * re-written loses nothing.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Tutor.Foundation.Proto.Frog
{
    /// <summary>
    /// The tag numbers, not the property names, identify each field in the encoded bytes, so
    /// changing a tag breaks reading data written earlier.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"KeyValue")]
    public class KeyValue : global::ProtoBuf.IExtensible
    {
        public KeyValue() { }

        private string _key;

        /// <summary>
        /// IsRequired makes protobuf-net write the field even when it holds its default value.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
        private string _value;

        /// <summary>
        /// Value is required like Key, and the pair has no other fields.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface implementation: protobuf-net keeps unrecognised fields in
        /// extensionObject and creates it only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Tags 1 to 13 are required scalar fields, and tag 14 is the only optional, repeated one.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"Header")]
    public class Header : global::ProtoBuf.IExtensible
    {
        public Header() { }

        private long _userId;

        /// <summary>
        /// TwosComplement is plain varint encoding, so a negative value takes the full ten bytes
        /// rather than a zigzag form.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _device;

        /// <summary>
        /// Stored as a bare integer; this class gives its values no meaning.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"device", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Device
        {
            get { return _device; }
            set { _device = value; }
        }
        private string _deviceId;

        [ProtoMember(3, IsRequired = true, Name = @"deviceId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string DeviceId
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }
        private string _osVersion;

        [ProtoMember(4, IsRequired = true, Name = @"osVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string OsVersion
        {
            get { return _osVersion; }
            set { _osVersion = value; }
        }
        private string _appVersion;

        [ProtoMember(5, IsRequired = true, Name = @"appVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string AppVersion
        {
            get { return _appVersion; }
            set { _appVersion = value; }
        }
        private string _model;

        [ProtoMember(6, IsRequired = true, Name = @"model", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Model
        {
            get { return _model; }
            set { _model = value; }
        }
        private string _manufacturer;

        [ProtoMember(7, IsRequired = true, Name = @"manufacturer", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }
        private string _operator;

        [ProtoMember(8, IsRequired = true, Name = @"operator", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }
        private string _phoneNumber;

        [ProtoMember(9, IsRequired = true, Name = @"phoneNumber", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }
        private double _screenSize;

        /// <summary>
        /// The screen measures are doubles, and this class sets no unit for them.
        /// </summary>
        [ProtoMember(10, IsRequired = true, Name = @"screenSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double ScreenSize
        {
            get { return _screenSize; }
            set { _screenSize = value; }
        }
        private double _screenWidth;

        [ProtoMember(11, IsRequired = true, Name = @"screenWidth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double ScreenWidth
        {
            get { return _screenWidth; }
            set { _screenWidth = value; }
        }
        private double _screenHeight;

        [ProtoMember(12, IsRequired = true, Name = @"screenHeight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double ScreenHeight
        {
            get { return _screenHeight; }
            set { _screenHeight = value; }
        }
        private string _imei;

        [ProtoMember(13, IsRequired = true, Name = @"imei", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Imei
        {
            get { return _imei; }
            set { _imei = value; }
        }
        /// <summary>
        /// Starts as an empty list so callers can add pairs without a null check. The setter can
        /// still replace it, including with null.
        /// </summary>
        private global::System.Collections.Generic.List<KeyValue> _extension = new global::System.Collections.Generic.List<KeyValue>();

        [ProtoMember(14, Name = @"extension", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<KeyValue> Extension
        {
            get { return _extension; }
            set { _extension = value; }
        }
        /// <summary>
        /// Each Header instance keeps its own unknown-field store; it is not shared between
        /// messages.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Each event is self-contained: all five scalar fields are required and written even at their
    /// defaults, while keyValues may be empty.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"Entry")]
    public class Entry : global::ProtoBuf.IExtensible
    {
        public Entry() { }

        private int _productId;

        /// <summary>
        /// Tag 1, written even when zero.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"productId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }
        private long _timestamp;

        /// <summary>
        /// A long whose unit this class does not fix.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }
        private long _seqId;

        /// <summary>
        /// Set independently of Timestamp; nothing here keeps the two consistent.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"seqId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long SeqId
        {
            get { return _seqId; }
            set { _seqId = value; }
        }
        private string _url;

        [ProtoMember(4, IsRequired = true, Name = @"url", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }
        private int _net;

        /// <summary>
        /// A bare integer code, encoded the same way as ProductId.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"net", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Net
        {
            get { return _net; }
            set { _net = value; }
        }
        /// <summary>
        /// Like Header.Extension, this list starts empty and serialises as repeated tag 6, holding
        /// zero or more KeyValue messages.
        /// </summary>
        private global::System.Collections.Generic.List<KeyValue> _keyValues = new global::System.Collections.Generic.List<KeyValue>();

        [ProtoMember(6, Name = @"keyValues", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<KeyValue> KeyValues
        {
            get { return _keyValues; }
            set { _keyValues = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The same unknown-field store as in KeyValue and Header.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
