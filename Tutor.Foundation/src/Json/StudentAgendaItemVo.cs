/*
 * Defines the base item of a student's schedule and a helper that sorts agenda types into episode
 * and non-episode kinds. Each item parsed from JSON carries its type, ID, title and subtitle,
 * subject, a time description, its phase, display labels, start and end times and an unread flag.
 * Subclasses add episode and Jam fields, and a page holds items through this base type, so those
 * extra fields are reachable only after a cast, while IsEpisode answers from Type alone.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 之所以不把 default 结合到 Episode 里，是因为 default_episode、default_episode_group 为其他两种其它容器，其和情境无关
    /// </summary>
    public static class AgendaTypeExtensions
    {
        /// <summary>
        /// Returns true for exactly Episode, TeamEpisode and MentorEpisodeGroup; every other
        /// AgendaType value, including any not named in the switch, falls through to false.
        /// </summary>
        public static bool IsEpisode(this AgendaType type)
        {
            switch (type)
            {
                case AgendaType.Episode:
                case AgendaType.TeamEpisode:
                case AgendaType.MentorEpisodeGroup:
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 学生到场日程项
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class StudentAgendaItemVo : ObservableObject
    {
        private AgendaType _type;
        private int _id;
        private string _name;
        private string _subName;
        private SubjectVo _subjectVo;
        private string _timeDesc;
        private EpisodePhase _phase;
        private List<DisplayLabel> _dispalyLabel;
        private DateTime _startTime;
        private DateTime _endTime;
        private bool _unread;

        /// <summary>
        /// 日程类型
        /// </summary>
        [JsonProperty(PropertyName = "type", NullValueHandling = NullValueHandling.Ignore)]
        public AgendaType Type
        {
            get { return _type; }
            // No converter is attached here, so Json.NET's default enum handling parses the type
            // field, and a null leaves the enum's zero value.
            set { Set(() => Type, ref _type, value); }
        }

        /// <summary>
        /// 日程ID
        /// </summary>
        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id
        {
            get { return _id; }
            set { Set(() => Id, ref _id, value); }
        }

        /// <summary>
        /// 日程名
        /// </summary>
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            get { return _name; }
            set { Set(() => Name, ref _name, value); }
        }

        /// <summary>
        /// 日程副标题
        /// </summary>
        [JsonProperty(PropertyName = "subName", NullValueHandling = NullValueHandling.Ignore)]
        public string SubName
        {
            get { return _subName; }
            set { Set(() => SubName, ref _subName, value); }
        }

        /// <summary>
        /// 科目
        /// </summary>
        [JsonProperty(PropertyName = "subject", NullValueHandling = NullValueHandling.Ignore)]
        public SubjectVo SubjectVo
        {
            get { return _subjectVo; }
            // Holds the nested SubjectVo object itself; changes inside it notify on that object,
            // not on this item.
            set { Set(() => SubjectVo, ref _subjectVo, value); }
        }

        /// <summary>
        /// 时间描述
        /// </summary>
        [JsonProperty(PropertyName = "timeDesc", NullValueHandling = NullValueHandling.Ignore)]
        public string TimeDesc
        {
            get { return _timeDesc; }
            // A ready-made string from the server; nothing here builds it from StartTime or
            // EndTime.
            set { Set(() => TimeDesc, ref _timeDesc, value); }
        }

        /// <summary>
        /// 阶段
        /// </summary>
        [JsonProperty(PropertyName = "phase", NullValueHandling = NullValueHandling.Ignore)]
        public EpisodePhase Phase
        {
            get { return _phase; }
            set { Set(() => Phase, ref _phase, value); }
        }

        /// <summary>
        /// 展示标签
        /// </summary>
        [JsonProperty(PropertyName = "displayLabels", NullValueHandling = NullValueHandling.Ignore)]
        public List<DisplayLabel> DispalyLabel
        {
            get { return _dispalyLabel; }
            // A null or absent displayLabels leaves the list null rather than empty, so readers
            // must check for null; Set compares the list by reference, so adding labels to the
            // same list raises no notification.
            set { Set(() => DispalyLabel, ref _dispalyLabel, value); }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        [JsonProperty(PropertyName = "startTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime StartTime
        {
            get { return _startTime; }
            // Read through MillisecondEpochLocalTimeConverter; if startTime is absent the field
            // stays DateTime.MinValue.
            set { Set(() => StartTime, ref _startTime, value); }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        [JsonProperty(PropertyName = "endTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime EndTime
        {
            get { return _endTime; }
            // Nothing here checks that EndTime falls after StartTime; both are stored as
            // converted.
            set { Set(() => EndTime, ref _endTime, value); }
        }

        /// <summary>
        /// 是否有新的学习内容需要学习
        /// </summary>
        [JsonProperty(PropertyName = "unread", NullValueHandling = NullValueHandling.Ignore)]
        public bool Unread
        {
            get { return _unread; }
            set { Set(() => Unread, ref _unread, value); }
        }
    }
}
