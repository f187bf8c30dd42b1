/*
 * Kind of live room an episode runs in, sent by the server as a camel-case string.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum EpisodeLiveCategory
    {
        Unknown,
        Tutorial,
        TutorialJunior,
        OneOnOne,
        Solution,
        XiaoSmall,
        XiaoLarge,
        XiaoLargeEnglish,
        XiaoLargeForeign,
        ZhongSmall,
        ZhongLarge,
        ZhongBase,
        ZhongBaseHigh,
        ZhongBaseMiddle,
        ZhongSinicize,
        ZhongOfficial,
        ZhongOfficialAssessment,
        ZhongForeign,
        ForeignSpeaking
    }
}
