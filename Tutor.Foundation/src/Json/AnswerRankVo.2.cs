/*
 * Maps one JSON ranking entry with id, name, rank and elapsedTime keys; under OptIn only these
 * four attributed properties are read or written.
 */
namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 答题排名（单题）
	/// </summary>
	[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
	public class AnswerRankVo
	{
		[Newtonsoft.Json.JsonProperty(PropertyName="id",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public int Id { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName="name",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Name { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName="rank",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public int Rank { get; set; }

		/// <summary>
		/// Held as long; a missing or null elapsedTime leaves 0, which cannot be told apart from a
		/// real zero.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName="elapsedTime",NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
		public long ElapsedTime { get; set; }
	}
}
