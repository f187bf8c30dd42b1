/*
 * Holds a set of storage credentials: access key id, access key secret, security token and expiry
 * time. All four arrive together in one JSON object and each setter raises its own change notice.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class OssCredential : ObservableObject
    {
        private string _ossAccessKeyId;
        private string _ossAccessKeySecret;
        private string _ossSecurityToken;
        /// <summary>
        /// Defaults to DateTime.MinValue when expireTime is missing, because Ignore skips a null
        /// and no value is set.
        /// </summary>
        private DateTime _expireTime;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ossAccessKeyId")]
        public string OssAccessKeyId
        {
            get { return _ossAccessKeyId; }
            set { Set(ref _ossAccessKeyId, value, "OssAccessKeyId"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ossAccessKeySecret")]
        public string OssAccessKeySecret
        {
            get { return _ossAccessKeySecret; }
            set { Set(ref _ossAccessKeySecret, value, "OssAccessKeySecret"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ossSecurityToken")]
        public string OssSecurityToken
        {
            get { return _ossSecurityToken; }
            set { Set(ref _ossSecurityToken, value, "OssSecurityToken"); }
        }

        /// <summary>
        /// Read through MillisecondEpochLocalTimeConverter instead of Json.NET's own date parsing.
        /// Nothing in this class compares ExpireTime to the clock, so a caller that reuses an
        /// instance must make that check itself.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "expireTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime ExpireTime
        {
            get { return _expireTime; }
            set { Set(ref _expireTime, value, "ExpireTime"); }
        }
    }
}
