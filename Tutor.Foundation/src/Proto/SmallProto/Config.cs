/*
 * Describes room configuration messages for protobuf-net. RoomConfigProto groups three optional
 * nested configs under tags 1 to 3. StudentRoomConfigProto and TeacherRoomConfigProto each wrap
 * one RoomConfigProto at tag 1, so a reader reaches the quiz flags through BaseConfig, then
 * QuizConfig, checking each step for null. Nested messages are plain references left null when
 * absent, and DefaultValue(null) lets protobuf-net skip a null one on write. QuizConfigProto holds
 * two optional flags, and a matching Specified property reports whether each was set at all.
 */
using System;
using System.Xml.Serialization;
using Tutor.Foundation.Proto.CommonProto;
using ProtoBuf;
using System.ComponentModel;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.SmallProto
{
    [ProtoContract(Name = @"RoomConfigProto")]
    [global::System.Serializable]
    public class RoomConfigProto : IExtensible, IRoomConfigProto
    {
        /// <summary>
        /// Null after construction and after reading a message without tag 1. Callers must check it
        /// before reading SmallRoomUnified or EnglishQuiz.
        /// </summary>
        private QuizConfigProto _quizConfig;

        [ProtoMember(1, IsRequired = false, Name = @"quizConfig", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public QuizConfigProto QuizConfig
        {
            get { return _quizConfig; }
            set { _quizConfig = value; }
        }
        /// <summary>
        /// Optional like QuizConfig. Replacing it with a new instance drops any unknown fields the
        /// old instance held in its own extension object.
        /// </summary>
        private SignInConfigProto _signInConfig;

        [ProtoMember(2, IsRequired = false, Name = @"signInConfig", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public SignInConfigProto SignInConfig
        {
            get { return _signInConfig; }
            set { _signInConfig = value; }
        }
        /// <summary>
        /// Tag 3. It is null when the sender omitted it, not an empty config.
        /// </summary>
        private FullAttendanceConfigProto _fullAttendanceConfig;

        [ProtoMember(3, IsRequired = false, Name = @"fullAttendanceConfig", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public FullAttendanceConfigProto FullAttendanceConfig
        {
            get { return _fullAttendanceConfig; }
            set { _fullAttendanceConfig = value; }
        }

        /// <summary>
        /// Has no ProtoMember, so this list never goes on the wire and is empty after every read.
        /// The explicit IRoomConfigProto.GlobalWidgetConfig is its only reader.
        /// </summary>
        private System.Collections.Generic.List<WidgetConfigProto> _stubGlobalWidgetConfig;

        System.Collections.Generic.List<WidgetConfigProto> IRoomConfigProto.GlobalWidgetConfig
        {
            // Creates the list on first access, then returns that same instance every time. It is
            // never null, and items added through the interface stay only in this object.
            get { return _stubGlobalWidgetConfig ?? (_stubGlobalWidgetConfig = new System.Collections.Generic.List<WidgetConfigProto>()); }
        }

        /// <summary>
        /// Unknown tags read into this config land here and are written again when it is
        /// serialized.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract(Name = @"QuizConfigProto")]
    [global::System.Serializable]
    public class QuizConfigProto : IExtensible
    {
        /// <summary>
        /// Unset reads as false. Use SmallRoomUnifiedSpecified when the difference between "off"
        /// and "not sent" matters.
        /// </summary>
        private bool? _smallRoomUnified;

        [ProtoMember(1, IsRequired = false, Name = @"smallRoomUnified", DataFormat = DataFormat.Default)]
        public bool SmallRoomUnified
        {
            get { return _smallRoomUnified ?? default(bool); }
            set { _smallRoomUnified = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool SmallRoomUnifiedSpecified
        {
            get { return _smallRoomUnified != null; }
            set
            {
                // True on an unset flag stores false, and false on a set flag clears it. A request
                // matching the current presence is ignored.
                if (value == (_smallRoomUnified == null))
                    _smallRoomUnified = value ? SmallRoomUnified : (bool?)null;
            }
        }
        private bool ShouldSerializeSmallRoomUnified() { return SmallRoomUnifiedSpecified; }
        private void ResetSmallRoomUnified() { SmallRoomUnifiedSpecified = false; }
        /// <summary>
        /// Tag 2, with the same nullable pattern as SmallRoomUnified. It is written only when
        /// EnglishQuizSpecified is true.
        /// </summary>
        private bool? _englishQuiz;

        [ProtoMember(2, IsRequired = false, Name = @"englishQuiz", DataFormat = DataFormat.Default)]
        public bool EnglishQuiz
        {
            get { return _englishQuiz ?? default(bool); }
            set { _englishQuiz = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool EnglishQuizSpecified
        {
            get { return _englishQuiz != null; }
            set
            {
                if (value == (_englishQuiz == null))
                    _englishQuiz = value ? EnglishQuiz : (bool?)null;
            }
        }
        private bool ShouldSerializeEnglishQuiz() { return EnglishQuizSpecified; }
        private void ResetEnglishQuiz() { EnglishQuizSpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract(Name = @"StudentRoomConfigProto")]
    [global::System.Serializable]
    public class StudentRoomConfigProto : IExtensible
    {
        /// <summary>
        /// The student and teacher wrappers have identical shapes, so the outer type alone decides
        /// which side a received config is for. BaseConfig may be null.
        /// </summary>
        private RoomConfigProto _baseConfig;

        [ProtoMember(1, IsRequired = false, Name = @"baseConfig", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public RoomConfigProto BaseConfig
        {
            get { return _baseConfig; }
            set { _baseConfig = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract(Name = @"TeacherRoomConfigProto")]
    [global::System.Serializable]
    public class TeacherRoomConfigProto : IExtensible
    {
        /// <summary>
        /// Same layout as the student wrapper: a single optional RoomConfigProto at tag 1.
        /// </summary>
        private RoomConfigProto _baseConfig;

        [ProtoMember(1, IsRequired = false, Name = @"baseConfig", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public RoomConfigProto BaseConfig
        {
            get { return _baseConfig; }
            set { _baseConfig = value; }
        }

        /// <summary>
        /// Keeps unknown fields of the wrapper itself, separate from those kept inside BaseConfig.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

}
