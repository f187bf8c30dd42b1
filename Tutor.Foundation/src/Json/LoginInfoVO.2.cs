using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 当前账号的登录信息
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class LoginInfoVo
    {
        /// <summary>
        /// 是否被踢掉
        /// </summary>
        [JsonProperty(PropertyName = "kickout", NullValueHandling = NullValueHandling.Ignore)]
        public bool Kickout { get; set; }

        /// <summary>
        /// 登录提示信息
        /// </summary>
        [JsonProperty(PropertyName = "reason", NullValueHandling = NullValueHandling.Ignore)]
        public string Reason { get; set; }
    }
}
