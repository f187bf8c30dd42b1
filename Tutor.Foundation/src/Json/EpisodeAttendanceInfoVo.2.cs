/*
 * Maps an episode's attendance summary: three head counts plus a list of sample points, each an
 * AttendanceNodeVo pairing a sample time with the count at that moment.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 课次出席信息
	/// </summary>
	[JsonObject( MemberSerialization.OptIn )]
	public class EpisodeAttendanceInfoVo
	{
		/// <summary>
		/// 出席人数
		/// </summary>
		[JsonProperty( PropertyName = "attendanceStudentCount", NullValueHandling = NullValueHandling.Ignore )]
		public int AttendanceStudentCount { get; set; }

		/// <summary>
		/// 出席1小时以上的人数
		/// </summary>
		[JsonProperty( PropertyName = "oneHourAttendanceStudentCount", NullValueHandling = NullValueHandling.Ignore )]
		public int OneHourAttendanceStudentCount { get; set; }

		/// <summary>
		/// 总人数
		/// </summary>
		[JsonProperty( PropertyName = "allStudentCount", NullValueHandling = NullValueHandling.Ignore )]
		public int AllStudentCount { get; set; }

		/// <summary>
		/// Null when the key is absent, so check before iterating; entries keep the order sent, and
		/// nothing here sorts them by SampleTime.
		/// </summary>
		[JsonProperty( PropertyName = "attendanceDistribution", NullValueHandling = NullValueHandling.Ignore )]
		public List<AttendanceNodeVo> AttendanceDistribution { get; set; }
	}
}
