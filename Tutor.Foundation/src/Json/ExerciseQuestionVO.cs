/*
 * Declares exercise answers inside a doubly nested wrapper. ExerciseQuestions holds
 * ExerciseQuestionVOs under "questions", which holds the list under "questions" again, so the JSON
 * reads {"questions":{"questions":[{"questionId":1,"answer":"A","elapsedTime":30}]}}.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ExerciseQuestionVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId { get; set; }

        /// <summary>
        /// The answer travels as one string whatever the question type.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answer")]
        public string Answer { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "elapsedTime")]
        public int ElapsedTime { get; set; }
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ExerciseQuestionVOs
    {
        /// <summary>
        /// A null list is skipped on write, so an empty wrapper serializes as {}.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questions")]
        public List<ExerciseQuestionVO> Questions { get; set; }
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ExerciseQuestions
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questions")]
        public ExerciseQuestionVOs Questions { get; set; }
    }
}
