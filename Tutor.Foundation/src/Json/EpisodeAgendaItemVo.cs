/*
 * Extends the base schedule item with episode details parsed from JSON: its category, teacher,
 * whether a replay is ready, its tutorial phase, whether it has homework, and the student's
 * homework. It inherits every base field and its change notification, and the lesson subclass adds
 * a LessonVo on top.
 */
using System;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 学生到场情境日程项
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class EpisodeAgendaItemVo : StudentAgendaItemVo
    {
        private EpisodeCategory _category;
        private TeacherVo _teacherVo;
        private bool _replayReady;
        private string _tutorialPhase;
        private bool _withHomework;
        private StudentHomework _studentHomework;

        /// <summary>
        /// 情境种类
        /// </summary>
        [JsonProperty(PropertyName = "category", NullValueHandling = NullValueHandling.Ignore)]
        public EpisodeCategory Category
        {
            get { return _category; }
            // Parsed with Json.NET's default enum handling; a null leaves the enum's zero value.
            set { Set(() => Category, ref _category, value); }
        }

        /// <summary>
        /// 老师信息
        /// </summary>
        [JsonProperty(PropertyName = "teacherVO", NullValueHandling = NullValueHandling.Ignore)]
        public TeacherVo TeacherVo
        {
            get { return _teacherVo; }
            // The JSON key is teacherVO, so a payload without that key leaves this null.
            set { Set(() => TeacherVo, ref _teacherVo, value); }
        }

        /// <summary>
        /// 是否拥有课程回放
        /// </summary>
        [JsonProperty(PropertyName = "replayReady", NullValueHandling = NullValueHandling.Ignore)]
        public bool ReplayReady
        {
            get { return _replayReady; }
            set { Set(() => ReplayReady, ref _replayReady, value); }
        }

        /// <summary>
        /// 情境课程阶段
        /// </summary>
        [JsonProperty(PropertyName = "tutorialPhase", NullValueHandling = NullValueHandling.Ignore)]
        public String TutorialPhase
        {
            get { return _tutorialPhase; }
            // Kept as a plain string, unlike the inherited enum Phase, so its values are not
            // checked during parsing.
            set { Set(() => TutorialPhase, ref _tutorialPhase, value); }
        }

        /// <summary>
        /// 情境课程是否含有作业
        /// </summary>
        [JsonProperty(PropertyName = "withHomework", NullValueHandling = NullValueHandling.Ignore)]
        public bool WithHomework
        {
            get { return _withHomework; }
            set { Set(() => WithHomework, ref _withHomework, value); }
        }

        /// <summary>
        /// 学生作业
        /// </summary>
        [JsonProperty(PropertyName = "studentHomework", NullValueHandling = NullValueHandling.Ignore)]
        public StudentHomework StudentHomework
        {
            get { return _studentHomework; }
            // WithHomework and StudentHomework are parsed independently; nothing here requires
            // StudentHomework to be non-null when WithHomework is true.
            set { Set(() => StudentHomework, ref _studentHomework, value); }
        }
    }
}
