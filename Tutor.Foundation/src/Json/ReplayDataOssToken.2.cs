/*
 * Bundles what an upload of replay data for one episode needs: the storage endpoint and bucket,
 * the temporary OssCredential and a separate upload token.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// OssCredential is nested as its own JSON object, so its expiry is read by that class's
    /// converter. Any field here is null or 0 when the JSON omits it.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ReplayDataOssToken
    {
        /// <summary>
        /// 小节id
        /// </summary>
        [JsonProperty(PropertyName = "episodeId", NullValueHandling = NullValueHandling.Ignore)]
        public int EpisodeId { get; set; }

        /// <summary>
        /// OSS域名
        /// </summary>
        [JsonProperty(PropertyName = "ossEndpoint", NullValueHandling = NullValueHandling.Ignore)]
        public string OssEndpoint { get; set; }

        /// <summary>
        /// 桶名称
        /// </summary>
        [JsonProperty(PropertyName = "bucketName", NullValueHandling = NullValueHandling.Ignore)]
        public string BucketName { get; set; }

        /// <summary>
        /// OSS临时凭据
        /// </summary>
        [JsonProperty(PropertyName = "ossCredential", NullValueHandling = NullValueHandling.Ignore)]
        public OssCredential OssCredential { get; set; }

        /// <summary>
        /// 文件上传token
        /// </summary>
        [JsonProperty(PropertyName = "sylafenToken", NullValueHandling = NullValueHandling.Ignore)]
        public string SylafenToken { get; set; }
    }
}
