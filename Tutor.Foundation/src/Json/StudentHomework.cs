/*
 * Holds one student's homework record as read from server JSON, and every mapped property raises
 * change notifications through ObservableObject.Set so bound views refresh. Members are opt-in, so
 * only properties tagged with JsonProperty are read or written. ExerciseEntry and ReportEntry are
 * not mapped; each is built lazily from the raw exerciseEntry or reportEntry string the first time
 * it is read. All mapped properties ignore JSON nulls, so a null in the payload leaves the field
 * at its default: zero, null, or None for Status.
 */
using System;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class StudentHomework: ObservableObject
    {
        /// <summary>
        /// Ids arrive as JSON numbers. A missing or null id is skipped, so the field stays 0.
        /// </summary>
        private int _episodeId;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeId")]
        public int EpisodeId
        {
            get { return _episodeId; }
            set { Set(ref _episodeId, value); }
        }

        private int _homeworkId;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "homeworkId")]
        public int HomeworkId
        {
            get { return _homeworkId; }
            set { Set(ref _homeworkId, value); }
        }

        private int _studentId;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentId")]
        public int StudentId
        {
            get { return _studentId; }
            set { Set(ref _studentId, value); }
        }

        /// <summary>
        /// Starts at None, and because nulls are ignored, a missing or null status leaves it at
        /// None.
        /// </summary>
        private HomeworkStatus _status = HomeworkStatus.None;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public HomeworkStatus Status
        {
            get { return _status; }
            set { Set(ref _status, value); }
        }

        private long _exerciseId;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "exerciseId")]
        public long ExerciseId
        {
            get { return _exerciseId; }
            set { Set(ref _exerciseId, value); }
        }

        /// <summary>
        /// Plain URL strings, like ReportUrl and AnalysisUrl, are stored exactly as received;
        /// unlike the entry strings, nothing parses them.
        /// </summary>
        private string _exerciseUrl;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "exerciseUrl")]
        public string ExerciseUrl
        {
            get { return _exerciseUrl; }
            set { Set(ref _exerciseUrl, value); }
        }

        /// <summary>
        /// Raw exerciseEntry text from the server. The ExerciseEntry getter parses it on demand, so
        /// it must be set before that getter is first read.
        /// </summary>
        private string _nativeExerciseEntry;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "exerciseEntry")]
        public string NativeExerciseEntry
        {
            get { return _nativeExerciseEntry; }
            set { Set(ref _nativeExerciseEntry, value); }
        }

        private ZippedWebViewEntryVo _exerciseEntry;

        public ZippedWebViewEntryVo ExerciseEntry
        {
            get
            {
                // Built on first read and then cached, so later changes to NativeExerciseEntry do
                // not rebuild it. While FromNativeUrl yields null, each read calls it again. The
                // cache is filled directly rather than through Set, so no PropertyChanged is
                // raised for ExerciseEntry.
                if (_exerciseEntry == null)
                {
                    _exerciseEntry = ZippedWebViewEntryVo.FromNativeUrl(NativeExerciseEntry);
                }

                return _exerciseEntry;
            }
            private set { Set(ref _exerciseEntry, value); }
        }

        private string _reportUrl;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "reportUrl")]
        public string ReportUrl
        {
            get { return _reportUrl; }
            set { Set(ref _reportUrl, value); }
        }

        private string _nativeReportEntry;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "reportEntry")]
        public string NativeReportEntry
        {
            get { return _nativeReportEntry; }
            set { Set(ref _nativeReportEntry, value); }
        }

        private ZippedWebViewEntryVo _reportEntry;

        public ZippedWebViewEntryVo ReportEntry
        {
            get
            {
                // Same lazy rule as ExerciseEntry: parsed once from NativeReportEntry on first
                // read, then cached and not refreshed if that string changes afterwards.
                if (_reportEntry == null)
                {
                    _reportEntry = ZippedWebViewEntryVo.FromNativeUrl(NativeReportEntry);
                }

                return _reportEntry;
            }
            private set { Set(ref _reportEntry, value); }
        }

        private string _analysisUrl;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "analysisUrl")]
        public string AnalysisUrl
        {
            get { return _analysisUrl; }
            set { Set(ref _analysisUrl, value); }
        }

        private double _correctRatio;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRatio")]
        public double CorrectRatio
        {
            get { return _correctRatio; }
            set { Set(ref _correctRatio, value); }
        }

        private int _questionCount;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionCount")]
        public int QuestionCount
        {
            get { return _questionCount; }
            set { Set(ref _questionCount, value); }
        }

        private double _score;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "score")]
        public double Score
        {
            get { return _score; }
            set { Set(ref _score, value); }
        }

        private string _title;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "title")]
        public string Title
        {
            get { return _title; }
            set { Set(ref _title, value); }
        }

        private HomeworkType _type;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public HomeworkType Type
        {
            get { return _type; }
            set { Set(ref _type, value); }
        }
    }
}
