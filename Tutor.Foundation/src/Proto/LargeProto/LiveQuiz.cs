/*
 * Defines protobuf-net message contracts for live-quiz commands and state, team-score ranking and
 * single-question quizzes, each a plain data holder that the serializer reads and writes through
 * its ProtoMember properties. Required members use a bare value field and are written every time.
 * Optional members keep a nullable backing field, so an absent value can be told apart from zero.
 * Each optional member also has a Specified property plus ShouldSerialize and Reset methods, which
 * protobuf-net and other reflection-based serializers look up by name. Every class keeps an
 * IExtension slot so that fields not in its contract survive a read-then-write round trip.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace Tutor.Foundation.Proto.LargeProto {
    /// <summary>
    /// Message with a quiz id that is always sent and a keynote page id that may be left out.
    /// </summary>
    [Serializable, ProtoContract(Name = @"StartLiveQuizProto")]
    public class StartLiveQuizProto : IExtensible {

        #region Variables
        private long _id;
        /// <summary>
        /// Null means the page id was not in the received message or has been cleared; the public
        /// getter hides this by returning 0.
        /// </summary>
        private int? _keynotePageId;
        #endregion

        #region Properties
        /// <summary>
        /// IsRequired makes the serializer write Id even when its value is 0, unlike the optional
        /// members, which are skipped while unset.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public long Id {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"keynotePageId", DataFormat = DataFormat.TwosComplement)]
        public int KeynotePageId {
            // An unset page id reads as 0, so telling "no page" apart from page 0 needs
            // KeynotePageIdSpecified.
            get { return _keynotePageId ?? default(int); }
            set { _keynotePageId = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool KeynotePageIdSpecified {
            get { return _keynotePageId != null; }
            set {
                // The setter acts only when the requested state differs from the current one.
                // Setting true on a null field stores the getter's fallback of 0, and setting
                // false clears the field. For example, with 7 stored, setting true keeps 7 and
                // setting false makes it null.
                if (value == (_keynotePageId == null))
                    _keynotePageId = value ? KeynotePageId : (int?)null;
            }
        }

        /// <summary>
        /// Found by name through reflection: returning false keeps field 2 off the wire, and Reset
        /// puts the member back to the unset state.
        /// </summary>
        private bool ShouldSerializeKeynotePageId() { return KeynotePageIdSpecified; }
        private void ResetKeynotePageId() { KeynotePageIdSpecified = false; }
        #endregion

        /// <summary>
        /// Holder for fields the contract does not know; it is created only when asked for, and it
        /// lets those fields be kept when a received message is written out again.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries only the required quiz id, so the message never goes out without it.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EndLiveQuizProto")]
    public class EndLiveQuizProto : IExtensible {

        #region Variables
        private long _id;
        #endregion

        #region Properties
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public long Id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// State message whose four fields are all optional, so a sender can omit any of them. For an
    /// omitted field, a reader sees 0 or false unless it checks the matching Specified property.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LiveQuizStateProto")]
    [ProtoLogging(nameof(State))]
    public class LiveQuizStateProto : IExtensible {

        #region Variables
        /// <summary>
        /// Null in any of these fields marks a value that was absent from the received message or
        /// has been reset.
        /// </summary>
        private long? _id;
        private int? _state;
        private bool? _available;
        private long? _startTime;
        #endregion

        #region Propereties
        /// <summary>
        /// QuizId
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public long Id {
            get { return _id ?? default(long); }
            set { _id = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool IdSpecified {
            get { return _id != null; }
            set {
                if (value == (_id == null))
                    _id = value ? Id : (long?)null;
            }
        }
        private bool ShouldSerializeId() { return IdSpecified; }
        private void ResetId() { IdSpecified = false; }

        [ProtoMember(2, IsRequired = false, Name = @"state", DataFormat = DataFormat.TwosComplement)]
        public int State {
            get { return _state ?? default(int); }
            set { _state = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool StateSpecified {
            get { return _state != null; }
            set {
                if (value == (_state == null))
                    _state = value ? State : (int?)null;
            }
        }
        private bool ShouldSerializeState() { return StateSpecified; }
        private void ResetState() { StateSpecified = false; }

        [ProtoMember(3, IsRequired = false, Name = @"available", DataFormat = DataFormat.Default)]
        public bool Available {
            // An absent flag reads as false and looks the same as an explicit false unless
            // AvailableSpecified is checked.
            get { return _available ?? default(bool); }
            set { _available = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool AvailableSpecified {
            get { return _available != null; }
            set {
                if (value == (_available == null))
                    _available = value ? Available : (bool?)null;
            }
        }
        private bool ShouldSerializeAvailable() { return AvailableSpecified; }
        private void ResetAvailable() { AvailableSpecified = false; }

        [ProtoMember(4, IsRequired = false, Name = @"startTime", DataFormat = DataFormat.TwosComplement)]
        public long StartTime {
            // Written as a two's-complement varint, so a negative start time takes ten bytes on
            // the wire while small positive values take few.
            get { return _startTime ?? default(long); }
            set { _startTime = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool StartTimeSpecified {
            get { return _startTime != null; }
            set {
                if (value == (_startTime == null))
                    _startTime = value ? StartTime : (long?)null;
            }
        }
        private bool ShouldSerializeStartTime() { return StartTimeSpecified; }
        private void ResetStartTime() { StartTimeSpecified = false; }
        #endregion

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Casts the raw State number to QuizStatus without a range check. An unset state becomes
        /// (QuizStatus)0, and a number with no matching enum member still casts without error.
        /// </summary>
        public QuizStatus Status => (QuizStatus)State;
    }

    /// <summary>
    /// Like EndLiveQuizProto, this holds a single required id.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LiveQuizStatisticsUpdatedProto")]
    public class LiveQuizStatisticsUpdatedProto : IExtensible {

        #region Variables
        private long _id;
        #endregion

        #region Properties
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public long Id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Same one-required-id layout as the statistics message; only the contract name differs.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LiveQuizRankUpdatedProto")]
    public class LiveQuizRankUpdatedProto : IExtensible {

        #region Variables
        private long _id;
        #endregion

        #region Properties
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public long Id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Same single required id layout as the other id-only messages above.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CloseLiveQuizRankProto")]
    public class CloseLiveQuizRankProto : IExtensible {

        #region Variables
        private long _id;
        #endregion

        #region Properties
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public long Id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Unlike EndLiveQuizProto, the id here is optional and named quizId on the wire, so a message
    /// without it reads QuizId as 0.
    /// </summary>
    [Serializable, ProtoContract(Name = @"StraightEndLiveQuizProto")]
    public class StraightEndLiveQuizProto : IExtensible {

        #region Variables
        private long? _quizId;
        #endregion

        #region Properties
        [ProtoMember(1, IsRequired = false, Name = @"quizId", DataFormat = DataFormat.TwosComplement)]
        public long QuizId {
            get { return _quizId ?? default(long); }
            set { _quizId = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool QuizIdSpecified {
            get { return _quizId != null; }
            set {
                if (value == (_quizId == null))
                    _quizId = value ? QuizId : (long?)null;
            }
        }
        private bool ShouldSerializeQuizId() { return QuizIdSpecified; }
        private void ResetQuizId() { QuizIdSpecified = false; }
        #endregion

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    #region -------------- Team Score 上課互動 - 團體評分Proto --------------
    /// <summary>
    /// Carries the flow state in field 1 and the rank id in field 2, both optional and both reading
    /// as 0 when absent.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TeamScoreStateProto")]
    [ProtoLogging(nameof(RankId), nameof(State))]
    public class TeamScoreStateProto : IExtensible {

        #region Variables
        private int? _state; // 團體評分流程狀態
        private long? _rankId; // 團體評分 id
        #endregion

        #region Propereties

        [ProtoMember(1, IsRequired = false, Name = @"state", DataFormat = DataFormat.TwosComplement)]
        public int State {
            get { return _state ?? default(int); }
            set { _state = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool StateSpecified {
            get { return _state != null; }
            set {
                if (value == (_state == null))
                    _state = value ? State : (int?)null;
            }
        }
        private bool ShouldSerializeState() { return StateSpecified; }
        private void ResetState() { StateSpecified = false; }

        [ProtoMember(2, IsRequired = false, Name = @"rankId", DataFormat = DataFormat.TwosComplement)]
        public long RankId {
            get { return _rankId ?? default(long); }
            set { _rankId = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool RankIdSpecified {
            get { return _rankId != null; }
            set {
                if (value == (_rankId == null))
                    _rankId = value ? RankId : (long?)null;
            }
        }
        private bool ShouldSerializeRankId() { return RankIdSpecified; }
        private void ResetRankId() { RankIdSpecified = false; }
        #endregion

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries only the optional rank id. The open and close rank messages have identical wire
    /// layouts and differ only in contract name, so the serialized bytes alone cannot tell them
    /// apart; the type used to read them decides.
    /// </summary>
    [Serializable, ProtoContract(Name = @"OpenTeamScoreRankProto")]
    [ProtoLogging(nameof(RankId))]
    public class OpenTeamScoreRankProto : IExtensible {

        #region Variables
        private long? _rankId; // 團體評分 id
        #endregion

        #region Properties
        [ProtoMember(1, IsRequired = false, Name = @"rankId", DataFormat = DataFormat.TwosComplement)]
        public long RankId {
            get { return _rankId ?? default(long); }
            set { _rankId = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool RankIdSpecified {
            get { return _rankId != null; }
            set {
                if (value == (_rankId == null))
                    _rankId = value ? RankId : (long?)null;
            }
        }
        private bool ShouldSerializeRankId() { return RankIdSpecified; }
        private void ResetRankId() { RankIdSpecified = false; }
        #endregion

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"CloseTeamScoreRankProto")]
    [ProtoLogging(nameof(RankId))]
    public class CloseTeamScoreRankProto : IExtensible {

        #region Variables
        private long? _rankId; // 團體評分 id
        #endregion

        #region Properties
        [ProtoMember(1, IsRequired = false, Name = @"rankId", DataFormat = DataFormat.TwosComplement)]
        public long RankId {
            get { return _rankId ?? default(long); }
            set { _rankId = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool RankIdSpecified {
            get { return _rankId != null; }
            set {
                if (value == (_rankId == null))
                    _rankId = value ? RankId : (long?)null;
            }
        }
        private bool ShouldSerializeRankId() { return RankIdSpecified; }
        private void ResetRankId() { RankIdSpecified = false; }
        #endregion

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion // -------------- Team Score 上課互動 - 團體評分Proto --------------

    #region -------------- Single Question Quiz 上課互動 - 限時搶答Proto --------------
    /// <summary>
    /// All three ids are optional. The question and page ids are 32-bit while QuizId is 64-bit, in
    /// line with the long quiz ids in the messages above.
    /// </summary>
    [Serializable, ProtoContract(Name = @"StartSingleQuestionQuizProto")]
    public class StartSingleQuestionQuizProto : IExtensible {

        #region Variables
        private int? _questionId;
        private int? _keynotePageId;
        private long? _quizId;
        #endregion

        #region Propereties
        [ProtoMember(1, IsRequired = false, Name = @"questionId", DataFormat = DataFormat.TwosComplement)]
        public int QuestionId {
            get { return _questionId ?? default(int); }
            set { _questionId = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool QuestionIdSpecified {
            get { return _questionId != null; }
            set {
                if (value == (_questionId == null))
                    _questionId = value ? QuestionId : (int?)null;
            }
        }
        private bool ShouldSerializeQuestionId() { return QuestionIdSpecified; }
        private void ResetQuestionId() { QuestionIdSpecified = false; }

        [ProtoMember(2, IsRequired = false, Name = @"keynotePageId", DataFormat = DataFormat.TwosComplement)]
        public int KeynotePageId {
            get { return _keynotePageId ?? default(int); }
            set { _keynotePageId = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool KeynotePageIdSpecified {
            get { return _keynotePageId != null; }
            set {
                if (value == (_keynotePageId == null))
                    _keynotePageId = value ? KeynotePageId : (int?)null;
            }
        }
        private bool ShouldSerializeKeynotePageId() { return KeynotePageIdSpecified; }
        private void ResetKeynotePageId() { KeynotePageIdSpecified = false; }

        [ProtoMember(3, IsRequired = false, Name = @"quizId", DataFormat = DataFormat.TwosComplement)]
        public long QuizId {
            get { return _quizId ?? default(long); }
            set { _quizId = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public bool QuizIdSpecified {
            get { return _quizId != null; }
            set {
                if (value == (_quizId == null))
                    _quizId = value ? QuizId : (long?)null;
            }
        }
        private bool ShouldSerializeQuizId() { return QuizIdSpecified; }
        private void ResetQuizId() { QuizIdSpecified = false; }
        #endregion

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion // -------------- Single Question Quiz 上課互動 - 限時搶答Proto --------------
}
