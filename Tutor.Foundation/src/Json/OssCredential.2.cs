/*
 * Holds temporary cloud-storage credentials: an access key pair, a security token and the time
 * they expire.
 */
using System;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class OssCredential
    {
        [JsonProperty(PropertyName = "ossAccessKeyId", NullValueHandling = NullValueHandling.Ignore)]
        public string OssAccessKeyId { get; set; }

        [JsonProperty(PropertyName = "ossAccessKeySecret", NullValueHandling = NullValueHandling.Ignore)]
        public string OssAccessKeySecret { get; set; }

        [JsonProperty(PropertyName = "ossSecurityToken", NullValueHandling = NullValueHandling.Ignore)]
        public string OssSecurityToken { get; set; }

        /// <summary>
        /// The JSON value is read through MillisecondEpochLocalTimeConverter. If the key is absent,
        /// the property keeps DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "expireTime", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime ExpireTime { get; set; }
    }
}
