/*
 * Defines protobuf-net message contracts for a keynote's paging state and for classroom exercise
 * and media-device messages. Every class implements IExtensible, keeping fields it does not
 * recognise in a lazily created extension object so they survive a read and rewrite. Optional
 * scalars are held in nullable fields, and a paired Specified property plus ShouldSerialize/Reset
 * methods decide whether each is written, while its public getter reports 0 when unset.
 * KeynoteInfoProto also carries behaviour: it maps the current page to sections, groups
 * consecutive quiz sections into runs, and inserts new sections either at top level or by handing
 * them to each top-level section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NLog;
using ProtoBuf;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.LargeProto {
    /// <summary>
    ///     This information is very useful when page change needed
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"KeynoteInfoProto")]
    public class KeynoteInfoProto : IExtensible, IKeynoteInfoProto {
        /// <summary>
        /// Nullable so that an absent current_page_id can be told apart from an explicit 0;
        /// CurrentPageIdSpecified reads this null state.
        /// </summary>
        private int? _currentPageId;
        private int _id;

        /// <summary>
        /// Has no ProtoMember, so it is not part of the protobuf message; it is created on first
        /// access through PageToSections.
        /// </summary>
        private Dictionary<int, ISectionProto> _dictionaryPageToSections;
        /// <summary>
        /// Holds fields read from the wire that match no ProtoMember here; stays null until
        /// GetExtensionObject is asked to create it.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// PagesCopy hands out this same list, so callers that modify what it returns change this
        /// field.
        /// </summary>
        private List<IPageProto> _pages;
        /// <summary>
        /// Top-level sections in list order; the quiz-run methods and InsertSection treat list
        /// positions as the section order.
        /// </summary>
        private List<SectionProto> _section = new List<SectionProto>();

        /// <summary>
        /// IsRequired makes protobuf-net write the id even when it is 0; TwosComplement encodes it
        /// as a plain varint, so a negative id takes ten bytes on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = true                   , Name       = @"id"              , DataFormat  = DataFormat.TwosComplement)]
        public int Id {
            get {
                return _id;
            }
            set {
                _id = value;
            }
        }

        /// <summary>
        /// Optional field: it is written only when ShouldSerializeCurrentPageId returns true, that
        /// is, when a value has been set.
        /// </summary>
        [ProtoMember(2, IsRequired = false                  , Name       = @"current_page_id", DataFormat  = DataFormat.TwosComplement)]
        public int CurrentPageId {
            get {
                // An unset id reads as 0, which looks the same as a real page id 0 unless
                // CurrentPageIdSpecified is checked.
                return _currentPageId ?? default(int);
            }
            set {
                _currentPageId = value;
            }
        }

        /// <summary>
        /// Presence flag for the optional id; XmlIgnore keeps the flag from being serialized as
        /// data and Browsable(false) hides it from property grids.
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool CurrentPageIdSpecified {
            get {
                return _currentPageId != null;
            }
            set {
                // Acts only when the requested state differs from the current one: setting true
                // while unset stores 0, setting false while set clears it, and setting true on a
                // set value keeps that value.
                if (value == (_currentPageId == null)) {
                    _currentPageId = value ? CurrentPageId : (int?) null;
                }
            }
        }

        /// <summary>
        /// protobuf-net finds this method by its naming convention and calls it to decide whether
        /// to write field 2.
        /// </summary>
        private bool ShouldSerializeCurrentPageId() {
            return CurrentPageIdSpecified;
        }

        /// <summary>
        /// Found by the same naming convention; it returns the field to the unset state.
        /// </summary>
        private void ResetCurrentPageId() {
            CurrentPageIdSpecified = false;
        }

        /// <summary>
        /// Repeated field with no IsRequired; an empty list writes nothing.
        /// </summary>
        [ProtoMember(3, Name       = @"section", DataFormat  = DataFormat.Default)]
        public List<SectionProto> Section {
            get {
                return _section;
            }
            set {
                _section = value;
            }
        }

        /// <summary>
        /// Explicit IExtensible implementation; with createIfMissing false it returns null when no
        /// extension object exists yet.
        /// </summary>
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Lazily created lookup from page id to that page's section; this class only reads it, in
        /// GetCurrentRootSectionProto.
        /// </summary>
        public Dictionary<int, ISectionProto> PageToSections {
            get {
                return _dictionaryPageToSections ?? (_dictionaryPageToSections = new Dictionary<int, ISectionProto>());
            }
        }

        /// <summary>
        /// Shallow snapshot: a new list holding the same section objects, so inserting into it
        /// leaves _section alone, but edits to a section are shared. The List constructor throws
        /// ArgumentNullException if _section was set to null.
        /// </summary>
        private List<ISectionProto> SectionCopy {
            get {
                return new List<ISectionProto>(_section);
            }
        }

        /// <summary>
        /// Exposes the same snapshot through the interface, typed as ISectionProto.
        /// </summary>
        List<ISectionProto> IKeynoteInfoProto.SectionCopy {
            get {
                return SectionCopy;
            }
        }

        /// <summary>
        /// Returns the backing _pages list itself, created empty on first use, so every call yields
        /// the same instance and edits through it persist.
        /// </summary>
        public List<IPageProto> PagesCopy {
            get {
                return _pages ?? (_pages = new List<IPageProto>());
            }
        }

        /// <summary>
        /// Linear search for the page whose Id equals CurrentPageId; returns null when none
        /// matches, including the case where the id is unset (read as 0) and no page has Id 0.
        /// </summary>
        public IPageProto CurrentPage {
            get {
                return PagesCopy?.Find(page => page.Id == CurrentPageId);
            }
        }

        /// <summary>
        /// Looks up the current page's section in PageToSections, then returns the first top-level
        /// section whose GetAllSubSections contains a section with that Id, or null if none does.
        /// The dictionary indexer throws KeyNotFoundException when the current page id has no
        /// entry, and the lookup is repeated for every subsection tested.
        /// </summary>
        public SectionProto GetCurrentRootSectionProto() {
            return _section.FirstOrDefault(sectionProto => sectionProto.GetAllSubSections().Any(subSection => subSection.Id == PageToSections[CurrentPageId].Id));
        }

        // Section with BelongToQuiz==true
        public List<List<SectionProto>> GetAllLiveQuizSections() {
            // Splits Section into maximal runs of consecutive BelongToQuiz sections. With S for a
            // non-quiz and Q for a quiz section, [S, Q1, Q2, S, S, Q3] gives [[Q1, Q2], [Q3]]; an
            // empty Section gives an empty result.
            var liveQuizSectionsList = new List<List<SectionProto>>();
            // Section can be null only if its setter was given null.
            if (Section == null) {
                return liveQuizSectionsList;
            }

            var i = 0;
            while (i < Section.Count) {
                // The first counter counts sections examined in this pass and the second the
                // non-quiz ones among them; they stay equal only until a quiz section is met.
                var passedEntriesCount   = 0;
                var passedStudyEntyCount = 0;
                var liveQuizSections     = new List<SectionProto>();
                var j = i;
                for (; j < Section.Count; j++) {
                    passedEntriesCount++;
                    // Quiz sections extend the current run.
                    if (Section[j].BelongToQuiz) {
                        liveQuizSections.Add(Section[j]);
                    }
                    else {
                        passedStudyEntyCount++;
                        // Leading non-quiz sections keep the counts equal and are skipped; the
                        // first non-quiz section after a quiz section makes them differ and ends
                        // the run, leaving j on that section.
                        if (passedStudyEntyCount != passedEntriesCount) {
                            break;
                        }
                    }
                }

                // j is always past i, because the first section examined can never trigger the
                // break, so the outer loop ends. The breaking section is scanned again as a
                // leading non-quiz entry in the next pass: for [S, Q1, Q2, S, S, Q3] the first
                // pass stops at j = 3 with [Q1, Q2], and the second skips indices 3 and 4 and ends
                // at 6 with [Q3].
                i = j;

                // A pass that reaches the end having seen only non-quiz sections produces no run.
                if (liveQuizSections.Any()) {
                    liveQuizSectionsList.Add(liveQuizSections);
                }
            }

            return liveQuizSectionsList;
        }

        // Section is only one question, the question type is 8 or 17
        public List<List<SectionProto>> GetAllSingleQuizSections() {
            // Same run-splitting scan as GetAllLiveQuizSections, but a section joins a run only
            // when BelongToQuiz is false and its Type is 8 or 17; every other section separates
            // runs. For types [8, 17, 3, 17], all with BelongToQuiz false, the first pass collects
            // the sections at 0 and 1 and breaks at 2, and the second skips 2 and collects 3,
            // giving two runs.
            var singleQuizSectionsList = new List<List<SectionProto>>();
            if (Section == null) {
                return singleQuizSectionsList;
            }

            var i = 0;
            while (i < Section.Count) {
                var passedEntriesCount   = 0;
                var passedStudyEntyCount = 0;
                // Holds the current single-quiz run, despite the variable name shared with the
                // live-quiz method.
                var liveQuizSections     = new List<SectionProto>();
                var j = i;
                for (; j < Section.Count; j++) {
                    passedEntriesCount++;
                    if (!Section[j].BelongToQuiz && (Section[j].Type == 8 ||
                                                    Section[j].Type == 17)) {
                        liveQuizSections.Add(Section[j]);
                    }
                    else {
                        passedStudyEntyCount++;
                        if (passedStudyEntyCount != passedEntriesCount) {
                            break;
                        }
                    }
                }

                i = j;

                if (liveQuizSections.Any()) {
                    singleQuizSectionsList.Add(liveQuizSections);
                }
            }

            return singleQuizSectionsList;
        }

        /// <summary>
        /// Returns true when the section was placed. A ParentId of 0 or less means top level: a
        /// PreviousSiblingId of 0 or less puts the section first, otherwise it goes right after the
        /// top-level section with that id. A positive ParentId is offered to each top-level section
        /// in order through InsertSubSection until one accepts.
        /// </summary>
        public bool InsertSection(InsertSectionProto insertProto) {
            // Taken before any change; in the top-level case its indexes match _section because
            // nothing has been inserted yet.
            var       sectionCopy       = SectionCopy;
            var       parentId = insertProto.ParentId;
            var uid              = insertProto.PreviousSiblingId;
            var newSectionProto = insertProto.Section;
            var       hasInserted       = false;
            if (parentId <= 0) {
                if (uid <= 0) {
                    // Inserting at index 0 works even when _section is empty.
                    _section.Insert(0, newSectionProto);
                    hasInserted = true;
                }
                else {
                    // With top-level ids [5, 7, 9] and PreviousSiblingId 7, the match is at index
                    // 1 and the new section goes to index 2, giving [5, 7, new, 9]. If no section
                    // has that id, _section is unchanged and the method returns false.
                    for (var i = 0; i < sectionCopy.Count; i++) {
                        if (sectionCopy[i].Id == uid) {
                            _section.Insert(i + 1, newSectionProto);
                            hasInserted = true;
                            break;
                        }
                    }
                }
            }
            else {
                // The loop runs over the snapshot, so a change to _section during InsertSubSection
                // cannot invalidate this enumeration; the first section that reports success ends
                // the search.
                foreach (var section in sectionCopy) {
                    var insert = section.InsertSubSection(insertProto);
                    if (insert) {
                        hasInserted = true;
                        break;
                    }
                }
            }

            // Pages are fetched again only after a successful insert; a failed insert leaves page
            // state untouched.
            if (hasInserted) {
                this.FetchPages();
            }

            return hasInserted;
        }
    }

    /// <summary>
    /// Pairs an answer string with the number of users who gave it; both fields are marked
    /// required.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"AnswerStatisticProto")]
    public class AnswerStatisticProto : IExtensible {
        private string _answer;
        private int    _userCount;
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = true    , Name      = @"answer", DataFormat  = DataFormat.Default)]
        public string Answer {
            get {
                return _answer;
            }
            set {
                _answer = value;
            }
        }

        /// <summary>
        /// Required, so a count of 0 is still written on the wire.
        /// </summary>
        [ProtoMember(2, IsRequired = true    , Name       = @"user_count", DataFormat  = DataFormat.TwosComplement)]
        public int UserCount {
            get {
                return _userCount;
            }
            set {
                _userCount = value;
            }
        }

        /// <summary>
        /// Keeps fields that are unknown to this contract so they are not lost on a read and
        /// rewrite.
        /// </summary>
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Pairs a user entry with a spent-time value stored as a long; both fields are marked
    /// required.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"RankStatisticProto")]
    public class RankStatisticProto : IExtensible {
        private UserEntryProto _userEntry;
        private long           _timeSpent;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true     , Name      = @"userEntry", DataFormat  = DataFormat.Default)]
        public UserEntryProto UserEntry {
            get {
                return _userEntry;
            }
            set {
                _userEntry = value;
            }
        }

        /// <summary>
        /// Held as a long, so the TwosComplement varint covers the full 64-bit range.
        /// </summary>
        [ProtoMember(2, IsRequired = true     , Name       = @"time_spent", DataFormat  = DataFormat.TwosComplement)]
        public long TimeSpent {
            get {
                return _timeSpent;
            }
            set {
                _timeSpent = value;
            }
        }

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Per-question statistics: a required question id, repeated answer and rank statistics, and
    /// four optional scalars that each use the nullable-plus-Specified pattern, so an unset status,
    /// count or time reads as 0 but is not written.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"ExerciseStatisticsProto")]
    public class ExerciseStatisticsProto : IExtensible {
        private int _questionId;

        /// <summary>
        /// Starts as an empty list so callers can add entries without a null check; the setter can
        /// still replace it with null.
        /// </summary>
        private              List<AnswerStatisticProto> _answerStatistic = new List<AnswerStatisticProto>();
        private int?         _status;
        private int?         _answerCount;
        private long?        _startTime;
        private long?        _endTime;
        private              List<RankStatisticProto>   _rankStatistic = new List<RankStatisticProto>();
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true         , Name       = @"question_id", DataFormat  = DataFormat.TwosComplement)]
        public int QuestionId {
            get {
                return _questionId;
            }
            set {
                _questionId = value;
            }
        }

        [ProtoMember(2, Name          = @"answer_statistic", DataFormat  = DataFormat.Default)]
        public List<AnswerStatisticProto> AnswerStatistic {
            get {
                return _answerStatistic;
            }
            set {
                _answerStatistic = value;
            }
        }

        /// <summary>
        /// Optional: an unset status reads as 0 and is left off the wire.
        /// </summary>
        [ProtoMember(3, IsRequired = false        , Name       = @"status", DataFormat      = DataFormat.TwosComplement)]
        public int Status {
            get {
                return _status ?? default(int);
            }
            set {
                _status = value;
            }
        }

        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool StatusSpecified {
            get {
                return _status != null;
            }
            set {
                // Changes state only when asked for the opposite of the current one; turning the
                // flag on while unset stores 0.
                if (value == (_status == null)) {
                    _status = value ? Status : (int?)null;
                }
            }
        }

        private bool ShouldSerializeStatus() {
            return StatusSpecified;
        }

        private void ResetStatus() {
            StatusSpecified = false;
        }

        /// <summary>
        /// Optional count with the same presence rules as Status.
        /// </summary>
        [ProtoMember(4, IsRequired = false          , Name       = @"answer_count", DataFormat  = DataFormat.TwosComplement)]
        public int AnswerCount {
            get {
                return _answerCount ?? default(int);
            }
            set {
                _answerCount = value;
            }
        }

        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool AnswerCountSpecified {
            get {
                return _answerCount != null;
            }
            set {
                // Same toggle rule: turning the flag on while unset stores 0, and turning it on
                // while set keeps the count.
                if (value == (_answerCount == null)) {
                    _answerCount = value ? AnswerCount : (int?)null;
                }
            }
        }

        private bool ShouldSerializeAnswerCount() {
            return AnswerCountSpecified;
        }

        private void ResetAnswerCount() {
            AnswerCountSpecified = false;
        }

        /// <summary>
        /// Optional 64-bit value; StartTimeSpecified tells an unset time apart from an explicit 0.
        /// </summary>
        [ProtoMember(5, IsRequired = false       , Name       = @"start_time", DataFormat  = DataFormat.TwosComplement)]
        public long StartTime {
            get {
                return _startTime ?? default(long);
            }
            set {
                _startTime = value;
            }
        }

        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool StartTimeSpecified {
            get {
                return _startTime != null;
            }
            set {
                if (value == (_startTime == null)) {
                    _startTime = value ? StartTime : (long?) null;
                }
            }
        }

        private bool ShouldSerializeStartTime() {
            return StartTimeSpecified;
        }

        private void ResetStartTime() {
            StartTimeSpecified = false;
        }

        /// <summary>
        /// Optional 64-bit value with the same presence rules as StartTime.
        /// </summary>
        [ProtoMember(6, IsRequired = false      , Name       = @"end_time", DataFormat  = DataFormat.TwosComplement)]
        public long EndTime {
            get {
                return _endTime ?? default(long);
            }
            set {
                _endTime = value;
            }
        }

        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool EndTimeSpecified {
            get {
                return _endTime != null;
            }
            set {
                if (value == (_endTime == null)) {
                    _endTime = value ? EndTime : (long?) null;
                }
            }
        }

        private bool ShouldSerializeEndTime() {
            return EndTimeSpecified;
        }

        private void ResetEndTime() {
            EndTimeSpecified = false;
        }

        /// <summary>
        /// Starts empty, like AnswerStatistic, so entries can be added without a null check.
        /// </summary>
        [ProtoMember(7, Name          = @"rank_statistic", DataFormat  = DataFormat.Default)]
        public List<RankStatisticProto> RankStatistic {
            get {
                return _rankStatistic;
            }
            set {
                _rankStatistic = value;
            }
        }

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Request that carries a required question id and an optional start time; ProtoLogging is
    /// given the property name QuestionId.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"StartExerciseProto")]
    [ProtoLogging(new[] { "QuestionId" })]
    public class StartExerciseProto : IExtensible {
        private int    _questionId;
        private long? _startTime;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true   , Name = @"question_id", DataFormat = DataFormat.TwosComplement)]
        public int QuestionId {
            get {
                return _questionId;
            }
            set {
                _questionId = value;
            }
        }

        // Optional: an unset start time reads as 0 and is not written.
        [ProtoMember(2, IsRequired = false    , Name       = @"start_time", DataFormat  = DataFormat.TwosComplement)]
        public long StartTime {
            get {
                return _startTime ?? default(long);
            }
            set {
                _startTime = value;
            }
        }

        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool StartTimeSpecified {
            get {
                return _startTime != null;
            }
            set {
                // Setting the flag true while unset stores 0; setting it false clears the stored
                // time.
                if (value == (_startTime == null)) {
                    _startTime = value ? StartTime : (long?) null;
                }
            }
        }

        private bool ShouldSerializeStartTime() {
            return StartTimeSpecified;
        }

        private void ResetStartTime() {
            StartTimeSpecified = false;
        }

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Reply that carries a required result code and question id plus an optional start time.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"StartExerciseResultProto")]
    public class StartExerciseResultProto : IExtensible {
        private int    _result;
        private int    _questionId;
        private long? _startTime;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true   , Name       = @"result", DataFormat  = DataFormat.TwosComplement)]
        public int Result {
            get {
                return _result;
            }
            set {
                _result = value;
            }
        }

        [ProtoMember(2, IsRequired = true   , Name       = @"question_id", DataFormat = DataFormat.TwosComplement)]
        public int QuestionId {
            get {
                return _questionId;
            }
            set {
                _questionId = value;
            }
        }

        /// <summary>
        /// Optional, with the same presence handling as StartExerciseProto.StartTime.
        /// </summary>
        [ProtoMember(3, IsRequired = false    , Name       = @"start_time", DataFormat  = DataFormat.TwosComplement)]
        public long StartTime {
            get {
                return _startTime ?? default(long);
            }
            set {
                _startTime = value;
            }
        }

        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool StartTimeSpecified {
            get {
                return _startTime != null;
            }
            set {
                if (value == (_startTime == null)) {
                    _startTime = value ? StartTime : (long?) null;
                }
            }
        }

        private bool ShouldSerializeStartTime() {
            return StartTimeSpecified;
        }

        private void ResetStartTime() {
            StartTimeSpecified = false;
        }

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Request that carries a required question id and an optional end time; ProtoLogging is given
    /// the property name QuestionId.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"EndExerciseProto")]
    [ProtoLogging(new[] { "QuestionId" })]
    public class EndExerciseProto : IExtensible {
        private int    _questionId;
        private long? _endTime;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true   , Name       = @"question_id", DataFormat  = DataFormat.TwosComplement)]
        public int QuestionId {
            get {
                return _questionId;
            }
            set {
                _questionId = value;
            }
        }

        // Optional: an unset end time reads as 0 and is not written.
        [ProtoMember(2, IsRequired = false    , Name       = @"end_time", DataFormat  = DataFormat.TwosComplement)]
        public long EndTime {
            get {
                return _endTime ?? default(long);
            }
            set {
                _endTime = value;
            }
        }

        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool EndTimeSpecified {
            get {
                return _endTime != null;
            }
            set {
                if (value == (_endTime == null)) {
                    _endTime = value ? EndTime : (long?) null;
                }
            }
        }

        private bool ShouldSerializeEndTime() {
            return EndTimeSpecified;
        }

        private void ResetEndTime() {
            EndTimeSpecified = false;
        }

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Reply that carries a required result code and question id plus an optional end time.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"EndExerciseResultProto")]
    public class EndExerciseResultProto : IExtensible {
        private int    _result;
        private int    _questionId;
        private long? _endTime;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true   , Name       = @"result", DataFormat  = DataFormat.TwosComplement)]
        public int Result {
            get {
                return _result;
            }
            set {
                _result = value;
            }
        }

        [ProtoMember(2, IsRequired = true   , Name       = @"question_id", DataFormat = DataFormat.TwosComplement)]
        public int QuestionId {
            get {
                return _questionId;
            }
            set {
                _questionId = value;
            }
        }

        [ProtoMember(3, IsRequired = false    , Name       = @"end_time", DataFormat  = DataFormat.TwosComplement)]
        public long EndTime {
            get {
                return _endTime ?? default(long);
            }
            set {
                _endTime = value;
            }
        }

        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool EndTimeSpecified {
            get {
                return _endTime != null;
            }
            set {
                // Same toggle rule as the other Specified setters: only a change of state stores 0
                // or clears the value.
                if (value == (_endTime == null)) {
                    _endTime = value ? EndTime : (long?) null;
                }
            }
        }

        private bool ShouldSerializeEndTime() {
            return EndTimeSpecified;
        }

        private void ResetEndTime() {
            EndTimeSpecified = false;
        }

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Tags do not follow declaration order: user_id is tag 1 and media_device_type tag 2. The wire
    /// format follows the tags, so renumbering either one breaks reading data written with the
    /// current numbers.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"OpenDeviceProto")]
    public class OpenDeviceProto : IExtensible {
        private int _mediaDeviceType;
        private int _userId;
        private IExtension extensionObject;

        /// <summary>
        /// Required, so a device type of 0 is still written.
        /// </summary>
        [ProtoMember(2, IsRequired = true      , Name       = @"media_device_type", DataFormat  = DataFormat.TwosComplement)]
        public int MediaDeviceType {
            get {
                return _mediaDeviceType;
            }
            set {
                _mediaDeviceType = value;
            }
        }

        [ProtoMember(1, IsRequired = true      , Name       = @"user_id", DataFormat  = DataFormat.TwosComplement)]
        public int UserId {
            get {
                return _userId;
            }
            set {
                _userId = value;
            }
        }

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Same shape and tag numbering as OpenDeviceProto: user_id is tag 1 and media_device_type tag
    /// 2.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"CloseDeviceProto")]
    public class CloseDeviceProto : IExtensible {
        private int _mediaDeviceType;
        private int _userId;
        private IExtension extensionObject;

        [ProtoMember(2, IsRequired = true      , Name       = @"media_device_type", DataFormat  = DataFormat.TwosComplement)]
        public int MediaDeviceType {
            get {
                return _mediaDeviceType;
            }
            set {
                _mediaDeviceType = value;
            }
        }

        [ProtoMember(1, IsRequired = true      , Name       = @"user_id", DataFormat  = DataFormat.TwosComplement)]
        public int UserId {
            get {
                return _userId;
            }
            set {
                _userId = value;
            }
        }

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Three required ints: a media type, the sending user's id and the id of the user whose media
    /// is targeted; all are written even when 0.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"StartReceiveProto")]
    public class StartReceiveProto : IExtensible {
        private IExtension extensionObject;
        private int    _mediaType;
        private int    _targetUserId;
        private int    _userId;

        [ProtoMember(1, IsRequired = true     , Name       = @"media_type", DataFormat  = DataFormat.TwosComplement)]
        public int MediaType {
            get {
                return _mediaType;
            }
            set {
                _mediaType = value;
            }
        }

        [ProtoMember(2, IsRequired = true     , Name       = @"user_id", DataFormat     = DataFormat.TwosComplement)]
        public int UserId {
            get {
                return _userId;
            }
            set {
                _userId = value;
            }
        }

        /// <summary>
        /// Tag 3; keep it distinct from user_id (tag 2), since both are plain ints and a swap would
        /// not be caught by type.
        /// </summary>
        [ProtoMember(3, IsRequired = true     , Name       = @"target_user_id", DataFormat     = DataFormat.TwosComplement)]
        public int TargetUserId {
            get {
                return _targetUserId;
            }
            set {
                _targetUserId = value;
            }
        }

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Same fields and tags as StartReceiveProto, so the two messages differ only in their contract
    /// name.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"StopReceiveProto")]
    public class StopReceiveProto : IExtensible {
        private IExtension extensionObject;
        private int    _mediaType;
        private int    _targetUserId;
        private int    _userId;

        [ProtoMember(1, IsRequired = true     , Name       = @"media_type", DataFormat  = DataFormat.TwosComplement)]
        public int MediaType {
            get {
                return _mediaType;
            }
            set {
                _mediaType = value;
            }
        }

        [ProtoMember(2, IsRequired = true     , Name       = @"user_id", DataFormat     = DataFormat.TwosComplement)]
        public int UserId {
            get {
                return _userId;
            }
            set {
                _userId = value;
            }
        }

        [ProtoMember(3, IsRequired = true     , Name       = @"target_user_id", DataFormat     = DataFormat.TwosComplement)]
        public int TargetUserId {
            get {
                return _targetUserId;
            }
            set {
                _targetUserId = value;
            }
        }

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Two required ints, media_type as tag 1 and user_id as tag 2; unlike the receive messages it
    /// has no target user.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"StartSendProto")]
    public class StartSendProto : IExtensible {
        private int _mediaType;
        private int _userId;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true      , Name       = @"media_type", DataFormat  = DataFormat.TwosComplement)]
        public int MediaType {
            get {
                return _mediaType;
            }
            set {
                _mediaType = value;
            }
        }

        [ProtoMember(2, IsRequired = true      , Name       = @"user_id", DataFormat     = DataFormat.TwosComplement)]
        public int UserId {
            get {
                return _userId;
            }
            set {
                _userId = value;
            }
        }

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Same fields and tags as StartSendProto.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = @"StopSendProto")]
    public class StopSendProto : IExtensible {
        private IExtension extensionObject;
        private int    _mediaType;
        private int    _userId;

        [ProtoMember(1, IsRequired = true     , Name       = @"media_type", DataFormat  = DataFormat.TwosComplement)]
        public int MediaType {
            get {
                return _mediaType;
            }
            set {
                _mediaType = value;
            }
        }

        [ProtoMember(2, IsRequired = true     , Name       = @"user_id", DataFormat     = DataFormat.TwosComplement)]
        public int UserId {
            get {
                return _userId;
            }
            set {
                _userId = value;
            }
        }

        /// <summary>
        /// Keeps fields that are unknown to this contract so they are not lost on a read and
        /// rewrite.
        /// </summary>
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
