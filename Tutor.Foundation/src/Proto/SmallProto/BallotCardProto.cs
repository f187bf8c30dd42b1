/*
 * Defines protobuf-net message contracts. Four of them carry a required 64-bit id, and one of
 * those also carries an optional page id; the fifth carries two optional flags. protobuf-net reads
 * the ProtoMember tags, and for each optional field it asks the ShouldSerialize method whether a
 * value is present, so an unset field is left off the wire rather than written as zero or false.
 * Each class also keeps an extension object through IExtensible, where protobuf-net stores fields
 * whose tag the class doesn't declare, so those fields can be written back out.
 */
using System;
using System.Xml.Serialization;
using ProtoBuf;
using Tutor.Foundation.Proto.CommonProto;
using System.ComponentModel;

namespace Tutor.Foundation.Proto.SmallProto
{
    [ProtoContract(Name = @"StartBallotCardProto")]
    [global::System.Serializable]
    public class StartBallotCardProto : IExtensible
    {
        private long _id;

        /// <summary>
        /// Tag 1 is required, so it is written even when Id is 0. ZigZag maps signed values to
        /// small unsigned varints (-1 becomes 1, 1 becomes 2), so small negative ids stay as short
        /// as small positive ones.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.ZigZag)]
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Null means the page id was never set. The public getter hides this by returning 0, so
        /// only KeynotePageIdSpecified tells an unset field from a real 0.
        /// </summary>
        private int? _keynotePageId;

        [ProtoMember(2, IsRequired = false, Name = @"keynotePageId", DataFormat = DataFormat.ZigZag)]
        public int KeynotePageId
        {
            get { return _keynotePageId ?? default(int); }
            set { _keynotePageId = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool KeynotePageIdSpecified
        {
            get { return _keynotePageId != null; }
            set
            {
                // Acts only when the request changes presence. True on an unset field stores the
                // getter's 0, and false on a set field clears it to null. Asking for the state it
                // already has does nothing, so an existing value such as 7 is kept.
                if (value == (_keynotePageId == null))
                    _keynotePageId = value ? KeynotePageId : (int?)null;
            }
        }
        /// <summary>
        /// These two methods follow the naming pattern that protobuf-net and System.ComponentModel
        /// look up by name: the first decides whether tag 2 is written, and the second returns the
        /// field to unset.
        /// </summary>
        private bool ShouldSerializeKeynotePageId() { return KeynotePageIdSpecified; }
        private void ResetKeynotePageId() { KeynotePageIdSpecified = false; }

        /// <summary>
        /// Filled by Extensible.GetExtensionObject with fields read from the wire that have no
        /// ProtoMember here. It stays null until a read needs it or a caller passes createIfMissing
        /// as true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Has the same single required id at tag 1 as the start, publish and end messages. Only the
    /// contract Name and the class tell these messages apart, so callers must pick the right type.
    /// </summary>
    [ProtoContract(Name = @"StopBallotCardProto")]
    [global::System.Serializable]
    public class StopBallotCardProto : IExtensible
    {
        private long _id;

        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.ZigZag)]
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract(Name = @"PublishBallotCardProto")]
    [global::System.Serializable]
    public class PublishBallotCardProto : IExtensible
    {
        private long _id;

        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.ZigZag)]
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Another id-only message. Because Id is required, a default-constructed instance still
    /// serializes tag 1 with the value 0.
    /// </summary>
    [ProtoContract(Name = @"EndBallotCardProto")]
    [global::System.Serializable]
    public class EndBallotCardProto : IExtensible
    {
        private long _id;

        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.ZigZag)]
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract(Name = @"UpdateTeacherInfoProto")]
    [global::System.Serializable]
    public class UpdateTeacherInfoProto : IExtensible
    {
        /// <summary>
        /// Both flags here are optional and written as plain varint bools. An absent flag reads as
        /// false, so CameraAvailableSpecified is the only way to tell "not sent" from "sent as
        /// false".
        /// </summary>
        private bool? _cameraAvailable;

        [ProtoMember(1, IsRequired = false, Name = @"cameraAvailable", DataFormat = DataFormat.Default)]
        public bool CameraAvailable
        {
            get { return _cameraAvailable ?? default(bool); }
            set { _cameraAvailable = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool CameraAvailableSpecified
        {
            get { return _cameraAvailable != null; }
            set
            {
                // Same presence rule as the other Specified setters: true on an unset flag stores
                // false, and false on a set flag clears it.
                if (value == (_cameraAvailable == null))
                    _cameraAvailable = value ? CameraAvailable : (bool?)null;
            }
        }
        private bool ShouldSerializeCameraAvailable() { return CameraAvailableSpecified; }
        private void ResetCameraAvailable() { CameraAvailableSpecified = false; }
        private bool? _videoSending;

        [ProtoMember(2, IsRequired = false, Name = @"videoSending", DataFormat = DataFormat.Default)]
        public bool VideoSending
        {
            get { return _videoSending ?? default(bool); }
            set { _videoSending = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool VideoSendingSpecified
        {
            get { return _videoSending != null; }
            set
            {
                if (value == (_videoSending == null))
                    _videoSending = value ? VideoSending : (bool?)null;
            }
        }
        private bool ShouldSerializeVideoSending() { return VideoSendingSpecified; }
        private void ResetVideoSending() { VideoSendingSpecified = false; }
        /// <summary>
        /// Holds unknown fields for this message in the same way as the id-only messages, so a
        /// newer sender's extra tags can pass through unchanged.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
