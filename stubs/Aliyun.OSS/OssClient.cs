// Stand-in for Aliyun.OSS (outside code no registry serves): only the members this project calls.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Aliyun.OSS
{
    /// <summary>
    /// Builds OSS query-string signed GET URLs:
    /// Signature = base64(HMAC-SHA1(secret, "GET\n\n\n{Expires}\n/{bucket}/{key}[?security-token={token}]")).
    /// </summary>
    public class OssClient
    {
        private readonly string _scheme;
        private readonly string _endpointHost;
        private readonly string _accessKeyId;
        private readonly string _accessKeySecret;
        private readonly string _securityToken;

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret, string securityToken)
        {
            _scheme = "https";
            _endpointHost = endpoint.Trim().TrimEnd('/');
            var schemeEnd = _endpointHost.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd >= 0)
            {
                _scheme = _endpointHost.Substring(0, schemeEnd);
                _endpointHost = _endpointHost.Substring(schemeEnd + 3);
            }

            _accessKeyId = accessKeyId;
            _accessKeySecret = accessKeySecret;
            _securityToken = securityToken;
        }

        /// <summary>
        /// This stub accepts any bucket name and key, while the Aliyun SDK throws ArgumentException
        /// for an invalid bucket name.
        /// </summary>
        public Uri GeneratePresignedUri(string bucketName, string key, DateTime expiration)
        {
            var expires = (long)(expiration.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            var hasToken = !string.IsNullOrEmpty(_securityToken);

            var resource = "/" + bucketName + "/" + key;
            if (hasToken)
                resource += "?security-token=" + _securityToken;
            var stringToSign = "GET\n\n\n" + expires + "\n" + resource;

            string signature;
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(_accessKeySecret)))
            {
                signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToSign)));
            }

            var path = string.Join("/", key.Split('/').Select(Uri.EscapeDataString));
            var url = new StringBuilder()
                .Append(_scheme).Append("://").Append(bucketName).Append('.').Append(_endpointHost).Append('/').Append(path)
                .Append("?Expires=").Append(expires)
                .Append("&OSSAccessKeyId=").Append(Uri.EscapeDataString(_accessKeyId))
                .Append("&Signature=").Append(Uri.EscapeDataString(signature));
            if (hasToken)
                url.Append("&security-token=").Append(Uri.EscapeDataString(_securityToken));

            return new Uri(url.ToString());
        }
    }
}
