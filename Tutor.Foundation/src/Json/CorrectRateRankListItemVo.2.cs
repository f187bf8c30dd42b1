/*
 * Maps one row of a per-student correct-rate list from JSON, pairing a student and team with a
 * rate and an ordinal; only the six attributed properties take part.
 */
namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 当堂限时答同学排行榜（教师端）
	/// </summary>
	[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
	public class CorrectRateRankListItemVo
	{
		/// <summary>
		/// Stored as received; nothing here scales or rounds it.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="correctRate",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public double CorrectRate { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName="nickname",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Nickname { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName="ordinal",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public int Ordinal { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName="studentId",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public int StudentId { get; set; }

		/// <summary>
		/// Matched by the PropertyName string teamdId, so the C# property can be renamed without
		/// changing the JSON.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="teamdId",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public int TeamdId { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName="teamName",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public string TeamName { get; set; }
	}
}
