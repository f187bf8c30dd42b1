using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 出席节点
	/// </summary>
	[JsonObject( MemberSerialization.OptIn )]
	public class AttendanceNodeVo
	{
		/// <summary>
		/// 采样时间点
		/// </summary>
		[JsonProperty( PropertyName = "sampleTime", NullValueHandling = NullValueHandling.Ignore )]
		public int SampleTime { get; set; }
		/// <summary>
		/// 此时刻采样人数
		/// </summary>
		[JsonProperty( PropertyName = "attendanceCount", NullValueHandling = NullValueHandling.Ignore )]
		public int AttendanceCount { get; set; }
	}
}
