using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 情境列表项（系列课）
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class SerialEpisodeListItemVo : json.EpisodeListItemVO
    {
    }
}
