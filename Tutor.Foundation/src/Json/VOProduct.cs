/*
 * Models one cursor-delimited page of course entries and the data each entry shows: title lines,
 * teachers, subject, start and end times, a nested next agenda and a nested next episode.
 * CursorRangeVo wraps the list between two cursor strings. Each BaseProductListItemVo holds one
 * ComingAgendaVo and one SimpleEpisodeVo, and both nested objects repeat category and time fields
 * in their own forms. Only JsonProperty members are read or written. Setters notify only on
 * change, so replacing a nested object refreshes bound views, while edits inside it do not notify
 * the parent.
 */
using System.Collections.Generic;
using Convert = System.Convert;
using DateTime = System.DateTime;
using Newtonsoft.Json;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Interface;


namespace Tutor.Foundation.Json {
    /// <summary>
    /// Both cursor strings are kept exactly as sent, with no parsing. A JSON null or a missing
    /// cursor leaves the property null.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CursorRangeVo : ObservableObject {
        private string _endCursor;

        [JsonProperty(PropertyName = "endCursor", NullValueHandling = NullValueHandling.Ignore)]
        public string EndCursor {
            get { return _endCursor; }
            set { Set(ref _endCursor, value); }
        }

        private List<BaseProductListItemVo> _list;

        /// <summary>
        /// List is null, not empty, when the JSON omits it or sends null, because
        /// NullValueHandling.Ignore skips the assignment.
        /// </summary>
        [JsonProperty(PropertyName = "list", NullValueHandling = NullValueHandling.Ignore)]
        public List<BaseProductListItemVo> List {
            get { return _list; }
            set { Set(ref _list, value); }
        }

        private string _startCursor;

        [JsonProperty(PropertyName = "startCursor", NullValueHandling = NullValueHandling.Ignore)]
        public string StartCursor {
            get { return _startCursor; }
            set { Set(ref _startCursor, value); }
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class BaseProductListItemVo : ObservableObject {
        private int _agendaCount;

        [JsonProperty(PropertyName = "agendaCount", NullValueHandling = NullValueHandling.Ignore)]
        public int AgendaCount {
            get { return _agendaCount; }
            set { Set(ref _agendaCount, value); }
        }

        private EpisodeCategory _category;

        [JsonProperty(PropertyName = "category", NullValueHandling = NullValueHandling.Ignore)]
        public EpisodeCategory Category {
            get { return _category; }
            set { Set(ref _category, value); }
        }

        private ComingAgendaVo _comingAgenda;

        [JsonProperty(PropertyName = "comingAgenda", NullValueHandling = NullValueHandling.Ignore)]
        public ComingAgendaVo ComingAgenda {
            get { return _comingAgenda; }
            set { Set(ref _comingAgenda, value); }
        }

        private SimpleEpisodeVo _simpleEpisode;

        /// <summary>
        /// The JSON key is comingEpisode while the property is SimpleEpisode. The PropertyName
        /// string, not the C# name, decides the binding, so renaming only one side breaks it.
        /// </summary>
        [JsonProperty(PropertyName = "comingEpisode", NullValueHandling = NullValueHandling.Ignore)]
        public SimpleEpisodeVo SimpleEpisode {
            get { return _simpleEpisode; }
            set { Set(ref _simpleEpisode, value); }
        }

        private DateTime _endTime;

        /// <summary>
        /// EndTime and StartTime are turned into DateTime by MillisecondEpochLocalTimeConverter
        /// rather than by Newtonsoft's own date parsing. When the key is absent, the value stays
        /// default(DateTime), the same as DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "endTime", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof (MillisecondEpochLocalTimeConverter))]
        public DateTime EndTime {
            get { return _endTime; }
            set { Set(ref _endTime, value); }
        }

        /// <summary>
        /// EpisodeCountDesc and TeacherAndTimeDesc are display strings read straight from JSON.
        /// Nothing here derives them from AgendaCount, Teachers or the times, so they can disagree
        /// with those fields.
        /// </summary>
        private string _episodeCountDesc;

        [JsonProperty(PropertyName = "episodeCountDesc", NullValueHandling = NullValueHandling.Ignore)]
        public string EpisodeCountDesc {
            get { return _episodeCountDesc; }
            set { Set(ref _episodeCountDesc, value); }
        }

        /// <summary>
        /// Booleans absent from the JSON stay false, so a missing finished or unread flag reads the
        /// same as an explicit false.
        /// </summary>
        private bool _finished;

        [JsonProperty(PropertyName = "finished", NullValueHandling = NullValueHandling.Ignore)]
        public bool Finished {
            get { return _finished; }
            set { Set(ref _finished, value); }
        }

        /// <summary>
        /// Id and LessonId are separate numbers from the service. An absent one stays 0, so 0
        /// cannot be told apart from a missing value.
        /// </summary>
        private int _id;

        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id {
            get { return _id; }
            set { Set(ref _id, value); }
        }

        private int _lessonId;

        [JsonProperty(PropertyName = "lessonId", NullValueHandling = NullValueHandling.Ignore)]
        public int LessonId {
            get { return _lessonId; }
            set { Set(ref _lessonId, value); }
        }

        private DateTime _startTime;

        [JsonProperty(PropertyName = "startTime", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof (MillisecondEpochLocalTimeConverter))]
        public DateTime StartTime {
            get { return _startTime; }
            set { Set(ref _startTime, value); }
        }

        private SubjectVo _subject;

        [JsonProperty(PropertyName = "subject", NullValueHandling = NullValueHandling.Ignore)]
        public SubjectVo Subject {
            get { return _subject; }
            set { Set(ref _subject, value); }
        }

        private string _subname;

        [JsonProperty(PropertyName = "subname", NullValueHandling = NullValueHandling.Ignore)]
        public string Subname {
            get { return _subname; }
            set { Set(ref _subname, value); }
        }

        private string _subTitle;

        /// <summary>
        /// The JSON key is all lower case, subtitle, while the property is SubTitle; PropertyName
        /// keeps the match exact.
        /// </summary>
        [JsonProperty(PropertyName = "subtitle", NullValueHandling = NullValueHandling.Ignore)]
        public string SubTitle {
            get { return _subTitle; }
            set { Set(ref _subTitle, value); }
        }

        private string _teacherAndTimeDesc;

        [JsonProperty(PropertyName = "teacherAndTimeDesc", NullValueHandling = NullValueHandling.Ignore)]
        public string TeacherAndTimeDesc {
            get { return _teacherAndTimeDesc; }
            set { Set(ref _teacherAndTimeDesc, value); }
        }

        private List<TeacherVo> _teachers;

        [JsonProperty(PropertyName = "teachers", NullValueHandling = NullValueHandling.Ignore)]
        public List<TeacherVo> Teachers {
            get { return _teachers; }
            set { Set(ref _teachers, value); }
        }

        private string _title;

        [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title {
            get { return _title; }
            set { Set(ref _title, value); }
        }

        private bool _unread;

        [JsonProperty(PropertyName = "unread", NullValueHandling = NullValueHandling.Ignore)]
        public bool Unread {
            get { return _unread; }
            set { Set(ref _unread, value); }
        }

        private string _phase;

        /// <summary>
        /// Phase is a plain string here, whereas ComingAgendaVo.Phase is read into the EpisodePhase
        /// enum, so code comparing the two must convert one side.
        /// </summary>
        [JsonProperty(PropertyName = "phase", NullValueHandling = NullValueHandling.Ignore)]
        public string Phase {
            get { return _phase; }
            set { Set(ref _phase, value); }
        }


        private string _tedLabel;

        [JsonProperty(PropertyName = "tedLabel", NullValueHandling = NullValueHandling.Ignore)]
        public string TedLabel
        {
            get { return _tedLabel; }
            set { Set(ref _tedLabel, value); }
        }

        private LessonSaleType _lessonSaleType;

        [JsonProperty(PropertyName = "lessonSaleType", NullValueHandling = NullValueHandling.Ignore)]
        public LessonSaleType LessonSaleType
        {
            get { return _lessonSaleType; }
            set { Set(ref _lessonSaleType, value); }
        }
    }

    /// <summary>
    /// Describes a course's next scheduled agenda: its own id, ordinal, category, phase, agenda
    /// type, one teacher and its time range. Its times go through the same converter as those on
    /// the list item.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ComingAgendaVo : ObservableObject
    {
        private EpisodeCategory _category;

        [JsonProperty(PropertyName = "category", NullValueHandling = NullValueHandling.Ignore)]
        public EpisodeCategory Category
        {
            get { return _category; }
            set { Set(ref _category, value); }
        }

        private DateTime _endTime;

        [JsonProperty(PropertyName = "endTime", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime EndTime
        {
            get { return _endTime; }
            set { Set(ref _endTime, value); }
        }

        private int _id;

        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id
        {
            get { return _id; }
            set { Set(ref _id, value); }
        }

        /// <summary>
        /// Ordinal is taken as sent; nothing here checks it against AgendaCount on the list item.
        /// </summary>
        private int _ordinal;

        [JsonProperty(PropertyName = "ordinal", NullValueHandling = NullValueHandling.Ignore)]
        public int Ordinal
        {
            get { return _ordinal; }
            set { Set(ref _ordinal, value); }
        }

        private EpisodePhase _phase;

        [JsonProperty(PropertyName = "phase", NullValueHandling = NullValueHandling.Ignore)]
        public EpisodePhase Phase
        {
            get { return _phase; }
            set { Set(ref _phase, value); }
        }

        private DateTime _startTime;

        [JsonProperty(PropertyName = "startTime", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime StartTime
        {
            get { return _startTime; }
            set { Set(ref _startTime, value); }
        }

        /// <summary>
        /// This is a single TeacherVo, unlike the Teachers list on the list item. A null teacher in
        /// the JSON leaves the property null.
        /// </summary>
        private TeacherVo _teacher;

        [JsonProperty(PropertyName = "teacher", NullValueHandling = NullValueHandling.Ignore)]
        public TeacherVo Teacher
        {
            get { return _teacher; }
            set { Set(ref _teacher, value); }
        }

        private AgendaType _type;

        [JsonProperty(PropertyName = "type", NullValueHandling = NullValueHandling.Ignore)]
        public AgendaType Type
        {
            get { return _type; }
            set { Set(ref _type, value); }
        }
    }

    /// <summary>
    /// Unlike the other classes here, this one keeps StartTime and EndTime as raw long numbers with
    /// no converter. A view or check must convert them itself, including before comparing them with
    /// the DateTime fields of the list item.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SimpleEpisodeVo : ObservableObject
    {
        private EpisodeCategory _category;

        [JsonProperty(PropertyName = "category", NullValueHandling = NullValueHandling.Ignore)]
        public EpisodeCategory Category
        {
            get { return _category; }
            set { Set(ref _category, value); }
        }

        private long _endTime;

        [JsonProperty(PropertyName = "endTime", NullValueHandling = NullValueHandling.Ignore)]
        public long EndTime
        {
            get { return _endTime; }
            set { Set(ref _endTime, value); }
        }

        private int _id;

        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id
        {
            get { return _id; }
            set { Set(ref _id, value); }
        }

        private string _name;

        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        /// <summary>
        /// RoomOpenMsBeforeStart is an int while StartTime beside it is a long. A JSON number above
        /// int.MaxValue (2147483647, about 24.8 days if read as milliseconds) cannot be read into
        /// it and makes deserialization fail. For scale, 900000 read as milliseconds is 15 minutes.
        /// </summary>
        private int _roomOpenMsBeforeStart;

        [JsonProperty(PropertyName = "roomOpenMsBeforeStart", NullValueHandling = NullValueHandling.Ignore)]
        public int RoomOpenMsBeforeStart
        {
            get { return _roomOpenMsBeforeStart; }
            set { Set(ref _roomOpenMsBeforeStart, value); }
        }

        private long _startTime;

        [JsonProperty(PropertyName = "startTime", NullValueHandling = NullValueHandling.Ignore)]
        public long StartTime
        {
            get { return _startTime; }
            set { Set(ref _startTime, value); }
        }

        private EpisodeStatus _status;

        [JsonProperty(PropertyName = "status", NullValueHandling = NullValueHandling.Ignore)]
        public EpisodeStatus Status
        {
            get { return _status; }
            set { Set(ref _status, value); }
        }
    }
}
