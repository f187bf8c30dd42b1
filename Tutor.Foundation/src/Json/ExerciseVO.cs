using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.json
{
    /// <summary>
    /// An exercise created for an episode, with the student's answers so far; ParseUserAnswers
    /// must be called to fill each answer from its raw JSON.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ExerciseVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userAnswers")]
        public Dictionary<int, UserAnswerVO> UserAnswers { get; set; }
    }

    public static class ExerciseVOExt
    {
        public static void ParseUserAnswers(this ExerciseVO exercise)
        {
            if (exercise.UserAnswers == null)
            {
                exercise.UserAnswers = new Dictionary<int, UserAnswerVO>();
                return;
            }
            foreach (var userAnswer in exercise.UserAnswers.Values)
            {
                userAnswer?.ParseAnswer();
            }
        }
    }
}
