/*
 * Downloads one chunk. It first uses a presigned object-storage URL built from the OSS token in
 * the episode info, asking for a new token and retrying once after a 403. If that yields nothing,
 * it tries the fallback server with auth cookies. Every request blocks on its task's Result.
 * Cancel sets a flag that is checked between steps and also cancels the shared requestor. A
 * refreshed token is written back into the shared replay info.
 */
using Aliyun.OSS;
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.URL;

namespace Tutor.Student.Replay
{
    public class ReplayDataDownloader
    {
        private readonly EpisodeReplayInfoVo _replayInfo;

        private readonly string _resourceKey;

        private readonly int _episodeId;

        private readonly ReplayDataChunkType _chunkType;

        private readonly int _chunkIndex;

        private readonly HttpNoBodyRequestor _requestor;

        /// <summary>
        /// Built lazily from the current token and reset to null when the token is replaced, so the
        /// next URL is signed with the new credentials.
        /// </summary>
        private OssClient _ossClient;

        /// <summary>
        /// Never reset, so a cancelled downloader returns null from then on.
        /// </summary>
        private bool _canceled;

        public ReplayDataDownloader(EpisodeReplayInfoVo replayInfo, string resourceKey, int episodeId, ReplayDataChunkType chunkType, int chunkIndex)
        {
            _replayInfo = replayInfo;
            _resourceKey = resourceKey;
            _episodeId = episodeId;
            _chunkType = chunkType;
            _chunkIndex = chunkIndex;
            // One requestor serves both the token request and the chunk requests, so Cancel stops
            // whichever one is running.
            _requestor = new HttpNoBodyRequestor(HttpMethod.Get, new HttpRequestorConfiguration
            {
                VerboseLogging = false
            });
        }

        public void Cancel()
        {
            // The flag is set before the request is cancelled, so the steps after the current
            // request also return early. Errors thrown by the requestor's Cancel are logged, not
            // rethrown.
            _canceled = true;
            try
            {
                _requestor.Cancel();
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e, "ReplaDataDownloader Cancel");
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public byte[] DownloadSync()
        {
            byte[] chunkData = null;

            try
            {
                chunkData = DownloadFromOss();
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e, "Download chunk from Oss failed");
                return null;
            }

            // The storage path returns null when there is no token, after a cancel, or on a non-OK
            // status; only then is the fallback tried.
            if (chunkData == null)
            {
                try
                {
                    chunkData = DownloadFromFallbackServer();
                }
                catch (Exception e)
                {
                    Logger.CommonLogger.Warn(e, "Download chunk from fallback server failed");
                    return null;
                }
            }

            return chunkData;
        }

        public byte[] DownloadFromOss()
        {
            ReplayDataOssToken tokenVo = _replayInfo?.ReplayDataOssToken;
            if (tokenVo == null)
            {
                return null;
            }
            if (_canceled)
            {
                return null;
            }

            byte[] chunkData = null;
            string objectUrl = GetObjectUrl(_resourceKey, _replayInfo.ReplayDataOssToken);
            var status = StartChunkRequest(ref chunkData, objectUrl, false);
            if (status == System.Net.HttpStatusCode.OK)
            {
                return chunkData;
            }

            // 临时Key过期，重新获取一遍
            if (status == System.Net.HttpStatusCode.Forbidden)
            {
                // 不需要继续请求了
                if (_canceled)
                {
                    return null;
                }

                // A 403 is taken to mean expired credentials. A new token is fetched and stored on
                // the shared replay info, so later downloaders start with it, and the request is
                // tried once more.
                var newTokenVo = RequestForOssToken(_episodeId);
                if (newTokenVo == null)
                {
                    return null;
                }

                _replayInfo.ReplayDataOssToken = newTokenVo;
                // Dropping the client makes GetObjectUrl build a new one from the new token.
                _ossClient = null;

                // 还是不需要继续请求了
                if (_canceled)
                {
                    return null;
                }

                objectUrl = GetObjectUrl(_resourceKey, newTokenVo);
                // There is only one retry; any status other than OK ends in null.
                if (StartChunkRequest(ref chunkData, objectUrl, false) == System.Net.HttpStatusCode.OK)
                {
                    return chunkData;
                }
            }

            return null;
        }

        private byte[] DownloadFromFallbackServer()
        {
            // 不需要继续请求了
            if (_canceled)
            {
                return null;
            }

            byte[] chunkData = null;
            // Unlike the storage path, this URL is built from the chunk type's description and the
            // data version, and it is sent with the auth cookie handler.
            string requestUrl = UrlFactory.FormatReplayDataUrl(_episodeId, _chunkType.GetEnumDescription(), _chunkIndex,
                _replayInfo.DataVersion);
            var status = StartChunkRequest(ref chunkData, requestUrl, true);
            if (status != System.Net.HttpStatusCode.OK)
            {
                Logger.CommonLogger.Error($"Request Failed in DownloadFromFallbackServer - {status}");
                return null;
            }

            return chunkData;
        }

        private string GetObjectUrl(string resourceKey, ReplayDataOssToken replayDataOssToken)
        {
            // The endpoint and credentials of the first token used stay in the client until it is
            // reset.
            if (_ossClient == null)
            {
                _ossClient = new OssClient(
                    replayDataOssToken.OssEndpoint,
                    replayDataOssToken.OssCredential.OssAccessKeyId,
                    replayDataOssToken.OssCredential.OssAccessKeySecret,
                    replayDataOssToken.OssCredential.OssSecurityToken
                );
            }

            // The presigned URL expires at the credential's ExpireTime. The token parameter is
            // added with '&', which assumes the presigned URI already has a query string.
            string url = _ossClient
                .GeneratePresignedUri(replayDataOssToken.BucketName, resourceKey, replayDataOssToken.OssCredential.ExpireTime)
                .AbsoluteUri + FormattableString.Invariant($"&{"sylafenToken"}={replayDataOssToken.SylafenToken}");

            return url;
        }

        private ReplayDataOssToken RequestForOssToken(int episodeId)
        {
            ReplayDataOssToken tokenVo = null;

            // Request
            var requestTask = _requestor.SendAsync(UrlFactory.GetReplayDataOssTokenUrl(episodeId), CookieManager.GetCookieHandler);

            try
            {
                // Blocks until the response arrives. A non-OK status or any exception leaves the
                // result null.
                var response = requestTask.Result;
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    using (var reader = new System.IO.StreamReader(response.Content.ReadAsStreamAsync().Result))
                    {
                        tokenVo = JsonHelper.StringToObject<ReplayDataOssToken>(reader.ReadToEnd());
                    }
                }
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e, "Request for OssToken fail");
            }

            return tokenVo;
        }

        private System.Net.HttpStatusCode StartChunkRequest(ref byte[] value, string url, bool needAuthCookie)
        {
            // http request
            var requestTask = _requestor.SendAsync(url, needAuthCookie ? CookieManager.GetCookieHandler : null);

            // 请求结束，拿到都消息设置value
            var result = requestTask.Result;
            // Checked after the response arrives. BadRequest is returned in place of the real
            // status, so callers treat a cancel as a failure.
            if (_canceled)
            {
                return System.Net.HttpStatusCode.BadRequest;
            }
            // The body is read whatever the status, but callers use it only when the status is OK.
            value = result.Content.ReadAsByteArrayAsync().Result;

            return result.StatusCode;
        }
    }
}
