/*
 * Measures how long a lecture room has been running, in milliseconds since its start time, and
 * formats that as minutes and seconds.
 */
using Tutor.Foundation.Data.Engine;
using Tutor.Foundation.Util;

namespace Tutor.Logic.Model
{
    public static class RoomInfoHelper
    {

        public static long GetSpanTime(this LectureRoomInfo roomInfo)
        {
            var spanTime = 0L;
            if (roomInfo != null)
            {
                // A null room or a zero start time both give 0.
                if (roomInfo.StartTime == 0)
                {
                    return 0;
                }
                spanTime = TimeManager.GetCurrentTimeMillisecond() - roomInfo.StartTime;
            }
            return spanTime;
        }


        public static string FormatSpanTime(LectureRoomInfo roomInfo)
        {
            var spanTime = GetSpanTime(roomInfo);
            // 125000 ms gives 02:05; minutes past 59 keep growing, as in 75:00.
            return string.Format("{0:D2}:{1:D2}", (int)(spanTime / 1000 / 60), (int)((spanTime / 1000) % 60));
        }
    }
}
