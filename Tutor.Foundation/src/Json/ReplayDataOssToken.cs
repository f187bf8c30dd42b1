/*
 * Carries the storage-access reply for one episode's replay data, filled by Newtonsoft.Json: an
 * episode id, an endpoint, a bucket name, a nested OssCredential object and the SylafenToken
 * string. Only members tagged with JsonProperty take part, under the camel-case names given there.
 * A JSON null leaves the field at its default instead of overwriting it. Each setter goes through
 * ObservableObject.Set, which raises PropertyChanged only when the new value differs.
 */
using Convert = System.Convert;
using DateTime = System.DateTime;
using Newtonsoft.Json;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Interface;


namespace Tutor.Foundation.Json {
    [JsonObject(MemberSerialization.OptIn)]
    public class ReplayDataOssToken : ObservableObject {
        private int _episodeId;

        [JsonProperty(PropertyName = "episodeId", NullValueHandling = NullValueHandling.Ignore)]
        public int EpisodeId {
            get { return _episodeId; }
            set { Set(ref _episodeId, value); }
        }

        private string _ossEndpoint;

        [JsonProperty(PropertyName = "ossEndpoint", NullValueHandling = NullValueHandling.Ignore)]
        public string OssEndpoint {
            get { return _ossEndpoint; }
            set { Set(ref _ossEndpoint, value); }
        }

        private string _bucketName;

        [JsonProperty(PropertyName = "bucketName", NullValueHandling = NullValueHandling.Ignore)]
        public string BucketName {
            get { return _bucketName; }
            set { Set(ref _bucketName, value); }
        }

        /// <summary>
        /// OssCredential is a whole nested object, so replacing it notifies bound views. Changes
        /// made inside the existing instance raise nothing on this object.
        /// </summary>
        private OssCredential _ossCredential;

        [JsonProperty(PropertyName = "ossCredential", NullValueHandling = NullValueHandling.Ignore)]
        public OssCredential OssCredential {
            get { return _ossCredential; }
            set { Set(ref _ossCredential, value); }
        }

        private string _sylafenToken;

        [JsonProperty(PropertyName = "sylafenToken", NullValueHandling = NullValueHandling.Ignore)]
        public string SylafenToken {
            get { return _sylafenToken; }
            set { Set(ref _sylafenToken, value); }
        }
    }
}
