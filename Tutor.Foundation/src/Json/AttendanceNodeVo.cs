/*
 * One point in an attendance series: a sample time and the attendance count at that time. Both are
 * ints that default to 0 when absent.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class AttendanceNodeVo : ObservableObject
    {
        /// <summary>
        /// SampleTime is stored as sent; this class gives it no unit.
        /// </summary>
        private int _sampleTime;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "sampleTime")]
        public int SampleTime
        {
            get { return _sampleTime; }
            set { Set(ref _sampleTime, value, "SampleTime"); }
        }

        private int _attendanceCount;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "attendanceCount")]
        public int AttendanceCount
        {
            get { return _attendanceCount; }
            set { Set(ref _attendanceCount, value, "AttendanceCount"); }
        }
    }
}
