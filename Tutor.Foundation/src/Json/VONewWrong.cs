/*
 * Models the placement-test data: a list reply with a completed-tests flag, a per-test list item,
 * a detail view, and a score report with keypoint and per-question results. EntranceExamVo holds
 * the fields every test shares: id, name, time window and participation. EntranceExamItemVo and
 * EntranceExamDetailVo extend it, so their JSON carries the base keys plus their own. The report
 * nests a plain EntranceExamVo and therefore holds only those shared fields. As in the other
 * models, only JsonProperty members bind, and setters notify only on change.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Ioc;

namespace Tutor.Foundation.Json {
    [JsonObject(MemberSerialization.OptIn)]
    public class EntranceExamListVo : ObservableObject {
        private IEnumerable<EntranceExamItemVo> _exams;

        /// <summary>
        ///     试卷列表
        /// </summary>
        [JsonProperty(PropertyName = "exams", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<EntranceExamItemVo> Exams {
            get { return _exams; }
            set { Set(ref _exams, value); }
        }

        /// <summary>
        /// A missing or null hasCompletedExams stays false, the same as an explicit false.
        /// </summary>
        private bool _hasCompletedExams;

        /// <summary>
        ///     是否已做过试卷
        /// </summary>
        [JsonProperty(PropertyName = "hasCompletedExams", NullValueHandling = NullValueHandling.Ignore)]
        public bool HasCompletedExams {
            get { return _hasCompletedExams; }
            set { Set(ref _hasCompletedExams, value); }
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class EntranceExamItemVo : EntranceExamVo {
        /// <summary>
        /// The item and the detail each declare their own Status field instead of sharing one in
        /// EntranceExamVo, so a report's Exam never carries a status.
        /// </summary>
        private EntranceExamStatus _status;

        /// <summary>
        ///     试卷状态
        /// </summary>
        [JsonProperty(PropertyName = "status", NullValueHandling = NullValueHandling.Ignore)]
        public EntranceExamStatus Status {
            get { return _status; }
            set { Set(ref _status, value); }
        }
    }

    /// <summary>
    /// The detail adds question count, full mark, test page url and status to the shared fields. It
    /// is the only class here that carries the url.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EntranceExamDetailVo : EntranceExamVo {
        /// <summary>
        /// QuestionCount and FullMark are taken as sent; nothing here checks them against the
        /// report's Score or its question list.
        /// </summary>
        private int _questionCount;

        /// <summary>
        ///     题目数量
        /// </summary>
        [JsonProperty(PropertyName = "questionCount", NullValueHandling = NullValueHandling.Ignore)]
        public int QuestionCount {
            get { return _questionCount; }
            set { Set(ref _questionCount, value); }
        }

        /// <summary>
        /// FullMark is a double, so a total such as 99.5 keeps its half point. If the key is absent
        /// it stays 0, so a caller dividing Score by it must handle zero.
        /// </summary>
        private double _fullMark;

        /// <summary>
        ///     试题总分
        /// </summary>
        [JsonProperty(PropertyName = "fullMark", NullValueHandling = NullValueHandling.Ignore)]
        public double FullMark {
            get { return _fullMark; }
            set { Set(ref _fullMark, value); }
        }

        private string _url;

        /// <summary>
        ///     测试主页面URL
        /// </summary>
        [JsonProperty(PropertyName = "url", NullValueHandling = NullValueHandling.Ignore)]
        public string Url {
            get { return _url; }
            set { Set(ref _url, value); }
        }

        private EntranceExamStatus _status;

        /// <summary>
        ///     状态
        /// </summary>
        [JsonProperty(PropertyName = "status", NullValueHandling = NullValueHandling.Ignore)]
        public EntranceExamStatus Status {
            get { return _status; }
            set { Set(ref _status, value); }
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class EntranceExamReportVo : ObservableObject {
        /// <summary>
        /// Exam is declared as the base EntranceExamVo, and Newtonsoft builds exactly that type.
        /// Any status, question count or url in the nested JSON is therefore dropped.
        /// </summary>
        private EntranceExamVo _exam;

        /// <summary>
        ///     试卷概要信息
        /// </summary>
        [JsonProperty(PropertyName = "exam", NullValueHandling = NullValueHandling.Ignore)]
        public EntranceExamVo Exam {
            get { return _exam; }
            set { Set(ref _exam, value); }
        }

        /// <summary>
        /// Score is a double, for example 87.5, and stays 0 when absent, so a zero score and a
        /// missing one read the same.
        /// </summary>
        private double _score;

        /// <summary>
        ///     分数
        /// </summary>
        [JsonProperty(PropertyName = "score", NullValueHandling = NullValueHandling.Ignore)]
        public double Score {
            get { return _score; }
            set { Set(ref _score, value); }
        }

        private string _levelDesc;

        /// <summary>
        ///     档次描述
        /// </summary>
        [JsonProperty(PropertyName = "levelDesc", NullValueHandling = NullValueHandling.Ignore)]
        public string LevelDesc {
            get { return _levelDesc; }
            set { Set(ref _levelDesc, value); }
        }

        private string _levelRuleDesc;

        /// <summary>
        ///     等级规则描述
        /// </summary>
        [JsonProperty(PropertyName = "levelRuleDesc", NullValueHandling = NullValueHandling.Ignore)]
        public string LevelRuleDesc {
            get { return _levelRuleDesc; }
            set { Set(ref _levelRuleDesc, value); }
        }

        /// <summary>
        /// Keypoints is a List while Questions is an IEnumerable; both are null, not empty, when
        /// the JSON omits them.
        /// </summary>
        private List<EntranceExamKeypointReportVo> _keypoints;

        /// <summary>
        ///     知识点统计列表
        /// </summary>
        [JsonProperty(PropertyName = "keypoints", NullValueHandling = NullValueHandling.Ignore)]
        public List<EntranceExamKeypointReportVo> Keypoints {
            get { return _keypoints; }
            set { Set(ref _keypoints, value); }
        }

        /// <summary>
        /// Declared as IEnumerable, the questions arrive as a List that Newtonsoft creates. Views
        /// bound to it get no per-item notices; replacing the whole sequence is the only change
        /// that raises PropertyChanged.
        /// </summary>
        private IEnumerable<EntranceExamQuestionReportVo> _questions;

        /// <summary>
        ///     题目结果列表
        /// </summary>
        [JsonProperty(PropertyName = "questions", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<EntranceExamQuestionReportVo> Questions {
            get { return _questions; }
            set { Set(ref _questions, value); }
        }

        private string _analysisUrl;

        /// <summary>
        ///     分析URL
        /// </summary>
        [JsonProperty(PropertyName = "analysisUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string AnalysisUrl {
            get { return _analysisUrl; }
            set { Set(ref _analysisUrl, value); }
        }

        private GradeLevelVo _gradeLevel;

        /// <summary>
        ///     年级和难度级别
        /// </summary>
        [JsonProperty(PropertyName = "gradeLevel", NullValueHandling = NullValueHandling.Ignore)]
        public GradeLevelVo GradeLevel {
            get { return _gradeLevel; }
            set { Set(ref _gradeLevel, value); }
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class EntranceExamVo : ObservableObject {
        private int _jamId;

        /// <summary>
        ///     试卷ID
        /// </summary>
        [JsonProperty(PropertyName = "jamId", NullValueHandling = NullValueHandling.Ignore)]
        public int JamId {
            get { return _jamId; }
            set { Set(ref _jamId, value); }
        }

        private string _name;

        /// <summary>
        ///     试卷名称
        /// </summary>
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        /// <summary>
        /// StartTime and EndTime go through MillisecondEpochLocalTimeConverter and spell out
        /// System.DateTime instead of using an imported alias. An absent key leaves
        /// default(DateTime).
        /// </summary>
        private System.DateTime _startTime;

        /// <summary>
        ///     开始时间
        /// </summary>
        [JsonProperty(PropertyName = "startTime", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof (MillisecondEpochLocalTimeConverter))]
        public System.DateTime StartTime {
            get { return _startTime; }
            set { Set(ref _startTime, value); }
        }

        private System.DateTime _endTime;

        /// <summary>
        ///     结束时间
        /// </summary>
        [JsonProperty(PropertyName = "endTime", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof (MillisecondEpochLocalTimeConverter))]
        public System.DateTime EndTime {
            get { return _endTime; }
            set { Set(ref _endTime, value); }
        }

        /// <summary>
        /// Both offsets are kept as raw longs, and nothing here applies them to StartTime, so a
        /// caller does that itself. For example, 1800000 read as milliseconds is 30 minutes.
        /// </summary>
        private long _openMsBeforeStart;

        /// <summary>
        ///     开始前多长时间打开
        /// </summary>
        [JsonProperty(PropertyName = "openMsBeforeStart", NullValueHandling = NullValueHandling.Ignore)]
        public long OpenMsBeforeStart {
            get { return _openMsBeforeStart; }
            set { Set(ref _openMsBeforeStart, value); }
        }

        private long _closeMsAfterStart;

        /// <summary>
        ///     开始后多长时间关闭
        /// </summary>
        [JsonProperty(PropertyName = "closeMsAfterStart", NullValueHandling = NullValueHandling.Ignore)]
        public long CloseMsAfterStart {
            get { return _closeMsAfterStart; }
            set { Set(ref _closeMsAfterStart, value); }
        }

        /// <summary>
        /// Participated comes only from JSON; a missing value reads as false.
        /// </summary>
        private bool _participated;

        /// <summary>
        ///     是否已参与过测试
        /// </summary>
        [JsonProperty(PropertyName = "participated", NullValueHandling = NullValueHandling.Ignore)]
        public bool Participated {
            get { return _participated; }
            set { Set(ref _participated, value); }
        }
    }
}
