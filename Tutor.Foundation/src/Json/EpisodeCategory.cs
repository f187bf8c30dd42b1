/*
 * Kind of an episode, sent by the server as a lowercase string such as "lecture" or "tutorial".
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// Members are numbered by position, with Unknown at 0, so Unknown is also the value of any
    /// unset field; adding a member anywhere but the end shifts the number of every member after
    /// it.
    /// </summary>
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum EpisodeCategory
    {
        Unknown,
        Lecture,
        /// <summary>
        /// Tutorial, TutorialJunior and TUTOR_TUTORIAL_ONE_ON_ONE are the categories that Is1V1
        /// treats as one-to-one.
        /// </summary>
        Tutorial,
        Season,
        Serial,
        TutorialJunior,
        XiaoSmall,
        XiaoLarge,
        TestPreJunior,
        BridgeCourseUpgrade,
        PowerGenuin,
        PowerBoosted,
        LiveVideo,
        Questioning,
        Online,
        Album,
        Item,
        PocketLecture,
        Small,
        HANDS_ON_PROCESS,
        SETANDPRACTICE,
        LESSONTHINK,
        ANSWER_SCREEN_THINK,
        INTEREST_CLASS,
        GROUP_COLLABORATION,
        TUTOR_TUTORIAL_KE,
        TUTOR_TUTORIAL_GROUP_KE,
        TUTOR_TUTORIAL_FOLLOW_KE,
        TUTOR_TUTORIAL_PUTONG,
        TUTOR_TUTORIAL_ONE_ON_ONE
    }
}
