/*
 * Extends the episode detail JSON with related lessons and an attendance summary.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	[JsonObject(MemberSerialization.OptIn)]
	public class LessonEpisodeDetailVo : EpisodeDetailVo
	{
		[JsonProperty( PropertyName = "relatedLessons", NullValueHandling = NullValueHandling.Ignore )]
		public List<LessonVo> RelatedLessons { get; set; }
		/// <summary>
		/// Null when the server omits attendanceInfo, as RelatedLessons is when relatedLessons is
		/// absent.
		/// </summary>
		[JsonProperty( PropertyName = "attendanceInfo", NullValueHandling = NullValueHandling.Ignore )]
		public EpisodeAttendanceInfoVo AttendanceInfo { get; set; }
	}
}
