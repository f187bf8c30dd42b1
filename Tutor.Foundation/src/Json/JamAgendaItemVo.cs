/*
 * Extends the base schedule item with Jam session state parsed from JSON: whether the student
 * signed up, whether a report was created, and two long offsets whose names count milliseconds
 * before and after the start. The lesson subclass adds a LessonVo on top of these.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 学生到场Jam日程项
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class JamAgendaItemVo : StudentAgendaItemVo
    {
        private bool _jamParticipated;
        private bool _userJamReportCreated;
        private long _openMsBeforeStart;
        private long _closeMsAfterStart;

        /// <summary>
        /// Jam的报名情况
        /// </summary>
        [JsonProperty(PropertyName = "jamParticipated", NullValueHandling = NullValueHandling.Ignore)]
        public bool JamParticipated
        {
            get { return _jamParticipated; }
            set { Set(() => JamParticipated, ref _jamParticipated, value); }
        }

        /// <summary>
        /// Jam的结果
        /// </summary>
        [JsonProperty(PropertyName = "userJamReportCreated", NullValueHandling = NullValueHandling.Ignore)]
        public bool UserJamReportCreated
        {
            get { return _userJamReportCreated; }
            set { Set(() => UserJamReportCreated, ref _userJamReportCreated, value); }
        }

        /// <summary>
        /// JAM对于情境时间窗口距开始时间的跨度
        /// </summary>
        [JsonProperty(PropertyName = "openMsBeforeStart", NullValueHandling = NullValueHandling.Ignore)]
        public long OpenMsBeforeStart
        {
            get { return _openMsBeforeStart; }
            // Stored as the raw long from JSON with no unit conversion; nothing here combines it
            // with StartTime to compute a time.
            set { Set(() => OpenMsBeforeStart, ref _openMsBeforeStart, value); }
        }

        /// <summary>
        /// JAM对于情境时间窗口距开始时间的跨度
        /// </summary>
        [JsonProperty(PropertyName = "closeMsAfterStart", NullValueHandling = NullValueHandling.Ignore)]
        public long CloseMsAfterStart
        {
            get { return _closeMsAfterStart; }
            // Held as a long, so values beyond Int32 range parse without overflow; an absent field
            // leaves 0.
            set { Set(() => CloseMsAfterStart, ref _closeMsAfterStart, value); }
        }
    }
}
