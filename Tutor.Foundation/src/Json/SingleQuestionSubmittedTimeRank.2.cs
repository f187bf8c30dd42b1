/*
 * Maps a student's result on one question: correctness, submission time, rank and elapsed time.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	[JsonObject(MemberSerialization.OptIn)]
	public class SingleQuestionSubmittedTimeRank
	{
		/// <summary>
		/// A missing correct key reads as false.
		/// </summary>
		[JsonProperty(PropertyName="correct",NullValueHandling=NullValueHandling.Ignore)]
		public bool Correct { get; set; }

		[JsonProperty(PropertyName="submittedTime",NullValueHandling=NullValueHandling.Ignore)]
		public long SubmittedTime { get; set; }

		[JsonProperty(PropertyName="rank",NullValueHandling=NullValueHandling.Ignore)]
		public int Rank { get; set; }

		/// <summary>
		/// Held as int, while SubmittedTime here and AnswerRankVo.ElapsedTime are long.
		/// </summary>
		[JsonProperty(PropertyName="elapsedTime",NullValueHandling=NullValueHandling.Ignore)]
		public int ElapsedTime { get; set; }
	}
}
