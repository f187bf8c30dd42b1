/*
 * Attendance figures for one episode: the students who attended, the count sent under the one-hour
 * key, the full student count, and a series of attendance samples.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class EpisodeAttendanceInfoVo : ObservableObject
    {
        /// <summary>
        /// The three counts are independent server values that nothing here keeps in order. A rate
        /// such as AttendanceStudentCount over AllStudentCount must handle an AllStudentCount of 0.
        /// </summary>
        private int _attendanceStudentCount;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "attendanceStudentCount")]
        public int AttendanceStudentCount
        {
            get { return _attendanceStudentCount; }
            set { Set(ref _attendanceStudentCount, value, "AttendanceStudentCount"); }
        }


        private int _oneHourAttendanceStudentCount;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "oneHourAttendanceStudentCount")]
        public int OneHourAttendanceStudentCount
        {
            get { return _oneHourAttendanceStudentCount; }
            set { Set(ref _oneHourAttendanceStudentCount, value, "OneHourAttendanceStudentCount"); }
        }

        private int _allStudentCount;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "allStudentCount")]
        public int AllStudentCount
        {
            get { return _allStudentCount; }
            set { Set(ref _allStudentCount, value, "AllStudentCount"); }
        }

        /// <summary>
        /// Samples keep the JSON array order and are not sorted by SampleTime here. Editing the
        /// list in place raises no PropertyChanged.
        /// </summary>
        private List<AttendanceNodeVo> _attendanceDistribution;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "attendanceDistribution")]
        public List<AttendanceNodeVo> AttendanceDistribution
        {
            get { return _attendanceDistribution; }
            set { Set(ref _attendanceDistribution, value, "AttendanceDistribution"); }
        }
    }
}
