/*
 * Defines protobuf-net messages for a single-question quiz: a state snapshot, a statistics-updated
 * notice, and start, end, publish-rank and close-rank commands, each keyed by an optional quiz id
 * at tag 1. Every scalar field uses a nullable backing field so presence survives a round trip.
 * The getter returns 0 or false when the field is unset, and the matching Specified property and
 * ShouldSerialize method tell protobuf-net whether to write it. SingleQuestionQuizStateProto adds
 * read-only views for its interfaces that turn the raw State number into a status enum and expose
 * StartTime under another name. Those views have no ProtoMember, so they are computed on each read
 * and never serialized.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.SmallProto
{
    [ProtoContract(Name = @"SingleQuestionQuizStateProto")]
    [global::System.Serializable]
    public class SingleQuestionQuizStateProto : IExtensible, ISingleQuestionQuizStateProto
    {
        /// <summary>
        /// Unlike the ballot-card ids, this quiz id is optional. An unset id reads as 0, so code
        /// that must tell "no id" from id 0 has to check QuizIdSpecified.
        /// </summary>
        private long? _quizId;

        [ProtoMember(1, IsRequired = false, Name = @"quizId", DataFormat = DataFormat.ZigZag)]
        public long QuizId
        {
            get { return _quizId ?? default(long); }
            set { _quizId = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool QuizIdSpecified
        {
            get { return _quizId != null; }
            set
            {
                // True on an unset id stores 0, and false on a set id clears it to null. A request
                // that matches the current presence leaves the value alone.
                if (value == (_quizId == null))
                    _quizId = value ? QuizId : (long?)null;
            }
        }
        private bool ShouldSerializeQuizId() { return QuizIdSpecified; }
        private void ResetQuizId() { QuizIdSpecified = false; }
        /// <summary>
        /// Raw status number, ZigZag encoded. Its meaning is given only by the cast in Status, and
        /// an unset state reads as 0.
        /// </summary>
        private int? _state;

        [ProtoMember(2, IsRequired = false, Name = @"state", DataFormat = DataFormat.ZigZag)]
        public int State
        {
            get { return _state ?? default(int); }
            set { _state = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool StateSpecified
        {
            get { return _state != null; }
            set
            {
                if (value == (_state == null))
                    _state = value ? State : (int?)null;
            }
        }
        private bool ShouldSerializeState() { return StateSpecified; }
        private void ResetState() { StateSpecified = false; }
        /// <summary>
        /// Tag 3. An absent flag reads as false, and AvailableSpecified tells whether it was sent.
        /// </summary>
        private bool? _available;

        [ProtoMember(3, IsRequired = false, Name = @"available", DataFormat = DataFormat.Default)]
        public bool Available
        {
            get { return _available ?? default(bool); }
            set { _available = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool AvailableSpecified
        {
            get { return _available != null; }
            set
            {
                if (value == (_available == null))
                    _available = value ? Available : (bool?)null;
            }
        }
        private bool ShouldSerializeAvailable() { return AvailableSpecified; }
        private void ResetAvailable() { AvailableSpecified = false; }
        /// <summary>
        /// Starts null and stays null unless tag 4 is read or a caller assigns it.
        /// DefaultValue(null) keeps a null Biz off the wire.
        /// </summary>
        private global::Tutor.Foundation.Proto.CommonProto.BizProto _biz = null;

        [ProtoMember(4, IsRequired = false, Name = @"biz", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public global::Tutor.Foundation.Proto.CommonProto.BizProto Biz
        {
            get { return _biz; }
            set { _biz = value; }
        }
        /// <summary>
        /// ZigZag encoded like the ids. When it is never set, both StartTime and QuizStartTime
        /// return 0, so 0 can't be told from a real value of 0 without StartTimeSpecified.
        /// </summary>
        private long? _startTime;

        [ProtoMember(5, IsRequired = false, Name = @"startTime", DataFormat = DataFormat.ZigZag)]
        public long StartTime
        {
            get { return _startTime ?? default(long); }
            set { _startTime = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool StartTimeSpecified
        {
            get { return _startTime != null; }
            set
            {
                if (value == (_startTime == null))
                    _startTime = value ? StartTime : (long?)null;
            }
        }
        private bool ShouldSerializeStartTime() { return StartTimeSpecified; }
        private void ResetStartTime() { StartTimeSpecified = false; }
        /// <summary>
        /// Holds fields from tags other than 1 to 5, so they are written again if this snapshot is
        /// re-sent.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        /// <summary>
        /// The cast does not check the enum. An int that matches no member yields an unnamed enum
        /// value instead of failing, and an unset State gives whichever member is worth 0.
        /// </summary>
        public SingleQuestionQuizStatus Status => (SingleQuestionQuizStatus)State;

        /// <summary>
        /// Recomputed from State on every read with no caching, so it follows any later change to
        /// State or StateSpecified.
        /// </summary>
        public CommonEnglishQuizStatus CommonEnglishQuizStatus => Status.ToCommonEnglishQuizStatus();

        /// <summary>
        /// Exposes StartTime under the interface's name, with the same 0 for an unset time.
        /// </summary>
        public long QuizStartTime => StartTime;
    }

    /// <summary>
    /// Carries only the quiz id. IQuizId lets code that handles several quiz messages read the id
    /// without knowing this type.
    /// </summary>
    [ProtoContract(Name = @"SingleQuestionQuizStatisticsUpdatedProto")]
    [global::System.Serializable]
    public class SingleQuestionQuizStatisticsUpdatedProto : IExtensible, ISingleQuestionQuizStatisticsUpdatedProto, IQuizId
    {
        private long? _quizId;

        [ProtoMember(1, IsRequired = false, Name = @"quizId", DataFormat = DataFormat.ZigZag)]
        public long QuizId
        {
            get { return _quizId ?? default(long); }
            set { _quizId = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool QuizIdSpecified
        {
            get { return _quizId != null; }
            set
            {
                // Same presence rule as the other quiz-id setters: only a change from unset to
                // set, or set to unset, has any effect.
                if (value == (_quizId == null))
                    _quizId = value ? QuizId : (long?)null;
            }
        }
        private bool ShouldSerializeQuizId() { return QuizIdSpecified; }
        private void ResetQuizId() { QuizIdSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Start command. It pairs the optional quiz id with an optional page id at tag 2, and each is
    /// written only when its Specified property is true.
    /// </summary>
    [ProtoContract(Name = @"StartSingleQuestionQuizProto")]
    [global::System.Serializable]
    public class StartSingleQuestionQuizProto : IExtensible
    {
        private long? _quizId;

        [ProtoMember(1, IsRequired = false, Name = @"quizId", DataFormat = DataFormat.ZigZag)]
        public long QuizId
        {
            get { return _quizId ?? default(long); }
            set { _quizId = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool QuizIdSpecified
        {
            get { return _quizId != null; }
            set
            {
                if (value == (_quizId == null))
                    _quizId = value ? QuizId : (long?)null;
            }
        }
        private bool ShouldSerializeQuizId() { return QuizIdSpecified; }
        private void ResetQuizId() { QuizIdSpecified = false; }
        private int? _keynotePageId;

        /// <summary>
        /// Shares tag 2 and ZigZag encoding with the ballot card's page id, but here tag 1 is
        /// optional as well, so a start message may carry neither field.
        /// </summary>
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
                // True on an unset page id stores 0, and false on a set one clears it to null.
                if (value == (_keynotePageId == null))
                    _keynotePageId = value ? KeynotePageId : (int?)null;
            }
        }
        private bool ShouldSerializeKeynotePageId() { return KeynotePageIdSpecified; }
        private void ResetKeynotePageId() { KeynotePageIdSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// End command keyed by quiz id alone. An instance with QuizIdSpecified false serializes to an
    /// empty message.
    /// </summary>
    [ProtoContract(Name = @"EndSingleQuestionQuizProto")]
    [global::System.Serializable]
    public class EndSingleQuestionQuizProto : IExtensible
    {
        private long? _quizId;

        [ProtoMember(1, IsRequired = false, Name = @"quizId", DataFormat = DataFormat.ZigZag)]
        public long QuizId
        {
            get { return _quizId ?? default(long); }
            set { _quizId = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool QuizIdSpecified
        {
            get { return _quizId != null; }
            set
            {
                // True on an unset id stores 0, and false on a set id clears it. Repeating the
                // current presence is a no-op.
                if (value == (_quizId == null))
                    _quizId = value ? QuizId : (long?)null;
            }
        }
        private bool ShouldSerializeQuizId() { return QuizIdSpecified; }
        private void ResetQuizId() { QuizIdSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Publish-rank and close-rank share this exact shape, so only the message type decides which
    /// action is meant.
    /// </summary>
    [ProtoContract(Name = @"PublishSingleQuestionQuizRankProto")]
    [global::System.Serializable]
    public class PublishSingleQuestionQuizRankProto : IExtensible
    {
        private long? _quizId;

        [ProtoMember(1, IsRequired = false, Name = @"quizId", DataFormat = DataFormat.ZigZag)]
        public long QuizId
        {
            get { return _quizId ?? default(long); }
            set { _quizId = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool QuizIdSpecified
        {
            get { return _quizId != null; }
            set
            {
                if (value == (_quizId == null))
                    _quizId = value ? QuizId : (long?)null;
            }
        }
        /// <summary>
        /// Decides whether tag 1 is written. When it returns false, the receiver sees no quiz id
        /// and reads QuizId as 0.
        /// </summary>
        private bool ShouldSerializeQuizId() { return QuizIdSpecified; }
        private void ResetQuizId() { QuizIdSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Close-rank counterpart of the publish message, with the same optional quiz id at tag 1 and
    /// nothing else.
    /// </summary>
    [ProtoContract(Name = @"CloseSingleQuestionQuizRankProto")]
    [global::System.Serializable]
    public class CloseSingleQuestionQuizRankProto : IExtensible
    {
        private long? _quizId;

        [ProtoMember(1, IsRequired = false, Name = @"quizId", DataFormat = DataFormat.ZigZag)]
        public long QuizId
        {
            get { return _quizId ?? default(long); }
            set { _quizId = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool QuizIdSpecified
        {
            get { return _quizId != null; }
            set
            {
                if (value == (_quizId == null))
                    _quizId = value ? QuizId : (long?)null;
            }
        }
        /// <summary>
        /// As in the other quiz messages, Reset clears the id through the Specified setter instead
        /// of writing null directly.
        /// </summary>
        private bool ShouldSerializeQuizId() { return QuizIdSpecified; }
        private void ResetQuizId() { QuizIdSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
