/*
 * Downloads one replay chunk, fixed at construction. It tries a presigned cloud storage URL first
 * and falls back to the backup server when that gives no data. A 403 from storage triggers one
 * token refresh and one retry, and the new token is written back onto the shared replay info. All
 * HTTP calls block on their tasks. A cancel flag checked between steps, together with cancelling
 * the requestor, lets another thread stop a download partway.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Aliyun.OSS;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.RealTimeLog;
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

        /// <summary>
        /// Token requests and chunk requests share this requestor, so Cancel reaches whichever
        /// request is running.
        /// </summary>
        private readonly HttpNoBodyRequestor _requestor;

        /// <summary>
        /// Built lazily from the token's credentials and reset to null after a token refresh, so
        /// the next URL is signed with the new credentials.
        /// </summary>
        private OssClient _ossClient;

        /// <summary>
        /// Set by Cancel from another thread and read between steps; once set it is never cleared.
        /// </summary>
        private bool _canceled;

        public ReplayDataDownloader(EpisodeReplayInfoVo replayInfo, string resourceKey, int episodeId, ReplayDataChunkType chunkType, int chunkIndex)
        {
            _replayInfo = replayInfo;
            _resourceKey = resourceKey;
            _episodeId = episodeId;
            _chunkType = chunkType;
            _chunkIndex = chunkIndex;

            var httpConfiguration = new HttpRequestorConfiguration();
            httpConfiguration.VerboseLogging = false;

            _requestor = new HttpNoBodyRequestor(HttpMethod.Get, httpConfiguration);
        }

        /// <summary>
        /// 取消下载
        /// </summary>
        public void Cancel()
        {
            // The flag is set before the requestor is cancelled, so a response that still arrives
            // is discarded by StartChunkRequest.
            _canceled = true;
            try
            {
                _requestor.Cancel();
            }
            catch (Exception exception)
            {
                Logger.CommonLogger.Warn(exception, "ReplaDataDownloader Cancel");
            }
        }
        
        /// <summary>
        /// 阻塞下载chunk
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public byte[] DownloadSync()
        {
            byte[] data = null;
            try
            {
                // An exception on the storage path ends the whole download with null and skips the
                // fallback; only a null result from storage moves on to the backup server.
                data = DownloadFromOss();
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e, "Download chunk from Oss failed");
                return null;
            }

            if (data == null)
            {
                try
                {
                    data = DownloadFromFallbackServer();
                }
                catch (Exception e)
                {
                    Logger.CommonLogger.Warn(e, "Download chunk from fallback server failed");
                    return null;
                }
            }
            return data;
        }

        /// <summary>
        /// 从OSS下载chunk
        /// </summary>
        /// <returns></returns>
        public byte[] DownloadFromOss()
        {
            // Without a token the storage path is skipped and the backup server is used.
            if (_replayInfo?.ReplayDataOssToken == null)
            {
                return null;
            }

            if (_canceled)
            {
                return null;
            }

            byte[] data = null;
            var objectUrl = GetObjectUrl(_resourceKey, _replayInfo.ReplayDataOssToken);

            // Storage URLs carry their own signature, so no auth cookie is sent.
            var statusCode = StartChunkRequest(ref data, objectUrl, false);
            // HttpStatusCode.OK
            if (statusCode == HttpStatusCode.OK)
            {
                return data;
            }

            // HttpStatusCode.Forbidden
            if (statusCode == HttpStatusCode.Forbidden)
            {
                if (_canceled)
                {
                    return null;
                }

                // Only one refresh and one retry are made; a second 403 or any other status
                // returns null and hands over to the backup server.
                var ossTokenResult = RequestForOssToken(_episodeId);
                if (ossTokenResult == null)
                {
                    return null;
                }
                // Writing the token onto the shared replay info lets downloaders created
                // afterwards use it directly.
                _replayInfo.ReplayDataOssToken = ossTokenResult;
                _ossClient = null;

                if (_canceled)
                {
                    return null;
                }

                objectUrl = GetObjectUrl(_resourceKey, ossTokenResult);
                var statusCode2 = StartChunkRequest(ref data, objectUrl, false);
                if (statusCode2 == HttpStatusCode.OK)
                {
                    return data; // 成功
                }
            }

            return null;
        }

        /// <summary>
        /// 备服务器下载chunk
        /// </summary>
        /// <returns></returns>
        private byte[] DownloadFromFallbackServer()
        {
            if (_canceled)
            {
                return null;
            }

            byte[] data = null;
            var chunkUrl = UrlFactory.FormatReplayDataUrl(_episodeId, _chunkType.GetEnumDescription(), _chunkIndex, _replayInfo.DataVersion);
            // The backup server request sends the auth cookie, unlike the presigned storage
            // request.
            var statusCode = StartChunkRequest(ref data, chunkUrl, true);
            if(statusCode != HttpStatusCode.OK)
            {
                Logger.CommonLogger.Error($"Request Failed in DownloadFromFallbackServer - {statusCode}");
                return null;
            }

            return data;
        }

        /// <summary>
        /// 通过OSS签名过的链接下载chunk
        /// </summary>
        /// <param name="resourceKey"></param>
        /// <param name="replayDataOssToken"></param>
        /// <returns></returns>
        private string GetObjectUrl(string resourceKey, ReplayDataOssToken replayDataOssToken)
        {
            if (_ossClient == null)
            {
                _ossClient = new OssClient(replayDataOssToken.OssEndpoint,
                    replayDataOssToken.OssCredential.OssAccessKeyId,
                    replayDataOssToken.OssCredential.OssAccessKeySecret,
                    replayDataOssToken.OssCredential.OssSecurityToken);
            }
            // The URL stays valid until the credential's ExpireTime, and sylafenToken is appended
            // as one more query parameter after the signed ones.
            return _ossClient.GeneratePresignedUri(replayDataOssToken.BucketName, resourceKey, replayDataOssToken.OssCredential.ExpireTime).AbsoluteUri
                + FormattableString.Invariant($"&sylafenToken={replayDataOssToken.SylafenToken}");
        }

        /// <summary>
        /// 获取重播数据资源访问Token，用于直接访问OSS
        /// </summary>
        /// <param name="episodeId"></param>
        /// <returns></returns>
        private ReplayDataOssToken RequestForOssToken(int episodeId)
        {
            ReplayDataOssToken result = null;
            var requestTask = _requestor.SendAsync(UrlFactory.GetReplayDataOssTokenUrl(episodeId),
                CookieManager.GetCookieHandler);
            try
            {
                // Blocks on the task; a non-OK status or any exception along the way leaves result
                // null.
                var responseMessage = requestTask.Result;
                var statusCode = responseMessage.StatusCode;
                if (statusCode == HttpStatusCode.OK)
                {
                    using (var streamReader = new StreamReader(responseMessage.Content.ReadAsStreamAsync().Result))
                    {
                        result = JsonHelper.StringToObject<ReplayDataOssToken>(streamReader.ReadToEnd());
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.CommonLogger.Warn(ex, "Request for OssToken fail");
            }
            return result;
        }

        /// <summary>
        /// 开始素材的请求
        /// </summary>
        /// <param name="value"></param>
        /// <param name="url"></param>
        /// <param name="needAuthCookie"></param>
        /// <returns></returns>
        private HttpStatusCode StartChunkRequest(ref byte[] value, string url, bool needAuthCookie)
        {
            // The cookie handler factory is passed only when needAuthCookie is set.
            var requestTask = _requestor.SendAsync(url, needAuthCookie ? new Func<HttpClientHandler>(CookieManager.GetCookieHandler) : null);

            var responseMessage = requestTask.Result;
            // A cancel that lands while waiting turns any response into BadRequest, which every
            // caller treats as failure. In DownloadFromOss this also skips the token refresh, and
            // the fallback then returns at its own cancel check.
            if (_canceled)
            {
                return HttpStatusCode.BadRequest;
            }

            // The body is read whatever the status, so value is filled even on errors; callers use
            // it only when the status is OK.
            value = responseMessage.Content.ReadAsByteArrayAsync().Result;
            var statusCode = responseMessage.StatusCode;

            return statusCode;
        }
    }
}
