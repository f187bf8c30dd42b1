/*
 * Answers the replay engine's storage reads by key and accepts its writes without storing them. A
 * media-info key returns the base64-decoded MediaInfo. A chunk key names a stream and an
 * "episode:index" pair; the chunk is fetched over HTTP with the cookie handler, from a URL built
 * by UrlFactory with ReplayVersion. Any bytes obtained are copied into unmanaged memory and
 * returned with their length and 0. Otherwise the method returns -1 with a zero pointer. MediaInfo
 * and ReplayVersion must be set before the engine starts reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.URL;

namespace Tutor.Logic.Live
{
    public class ReplayEngineStorageCallbacks : BaseEngineStorageCallbacks
    {
        /// <summary>
        /// Keys are matched with Contains, in the order audio RTP, audio RTCP, command, video RTP,
        /// video RTCP. No prefix is contained in another, so a key matches at most one of them.
        /// </summary>
        private const string ReplayMediaInfoPrefix = "replay_media_info";
        private const string ReplayAudioRtpChunkPrefix = "replay_audio_rtp_chunk";
        private const string ReplayAudioRtcpChunkPrefix = "replay_audio_rtcp_chunk";

        private const string ReplayCommandChunkPrefix = "replay_cmd_chunk";

        private const string ReplayVideoRtpChunkPrefix = "replay_video_rtp_chunk";
        private const string ReplayvideoRtcpChunkPrefix = "replay_video_rtcp_chunk";

        public string MediaInfo { get; set; }
        public int ReplayVersion { get; set; }
        public override int Get(string key, out IntPtr data, ref int length)
        {
            List<byte> dataList = new List<byte>();
            if (key.Contains(ReplayMediaInfoPrefix))
            {
                // This decode is outside the try, so MediaInfo must hold valid base64.
                dataList.AddRange(Convert.FromBase64String(MediaInfo));
            }
            else
            {
                // If no prefix matches, indexString stays empty. Parsing it below throws, the
                // catch logs it, and the method returns -1.
                ReplayDataIndex index = ReplayDataIndex.DataCmd;
                string indexString = string.Empty;
                if (key.Contains(ReplayAudioRtpChunkPrefix))
                {
                    // Skips the prefix and one separator character after it, so
                    // "replay_audio_rtp_chunk/12:3" yields "12:3". This relies on the key starting
                    // with the prefix.
                    indexString = key.Substring(ReplayAudioRtpChunkPrefix.Length + 1);
                    index = ReplayDataIndex.DataAudioRtp;
                }
                else if (key.Contains(ReplayAudioRtcpChunkPrefix))
                {
                    indexString = key.Substring(ReplayAudioRtcpChunkPrefix.Length + 1);
                    index = ReplayDataIndex.DataAudioRtcp;
                }
                else if (key.Contains(ReplayCommandChunkPrefix))
                {
                    indexString = key.Substring(ReplayCommandChunkPrefix.Length + 1);
                    index = ReplayDataIndex.DataCmd;
                }
                else if (key.Contains(ReplayVideoRtpChunkPrefix))
                {
                    indexString = key.Substring(ReplayVideoRtpChunkPrefix.Length + 1);
                    index = ReplayDataIndex.DataVideoRtp;
                }
                else if (key.Contains(ReplayvideoRtcpChunkPrefix))
                {
                    indexString = key.Substring(ReplayvideoRtcpChunkPrefix.Length + 1);
                    index = ReplayDataIndex.DataVideoRtcp;
                }

                // "12:3" gives episodeId 12 and dataIndex 3. A missing second part throws
                // IndexOutOfRangeException, which is caught and gives -1.
                string[] indices = indexString.Split(':');

                try
                {
                    int episodeId = int.Parse(indices[0]);
                    int dataIndex = int.Parse(indices[1]);
                    var http = new HttpGetSync();
                    // The stream goes into the URL as the enum's number, e.g. DataVideoRtp becomes
                    // "2".
                    string url = UrlFactory.FormatReplayDataUrl(episodeId, ((int)index).ToString(), dataIndex, ReplayVersion);

                    http.GetSync(url, ExtraHttpHandler.GetCookieHandler, null);
                    using (var stream = new MemoryStream())
                    {
                        HttpResponseMessage response;
                        // Only a 200 OK body is copied. Any other status leaves the list empty, so
                        // the method returns -1.
                        if (http.GetResponse(stream, out response) == HttpStatusCode.OK)
                        {
                            // Rewinds so the read starts at the first byte written into the
                            // stream.
                            stream.Position = 0;
                            int value;
                            while ((value = stream.ReadByte()) != -1)
                            {
                                dataList.Add((byte)value);
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    EngineLogger.Warn(Formatter4, "ReplayEngineStorageCallbacks::Get", exception.Message, exception.StackTrace, exception.InnerException?.Message);
                }
            }
            // An empty body counts as no data and also returns -1.
            if (dataList.Any())
            {
                var byteArray = dataList.ToArray();
                // The block is handed to the engine through data; this method does not free it.
                data = InteropHelper.AllocByteArray(byteArray, false);
                length = byteArray.Length;
                return 0;
            }
            data = IntPtr.Zero;
            length = 0;
            return -1;
        }

        /// <summary>
        /// Writes are discarded and always reported as successful with 0.
        /// </summary>
        public override int Set(string key, IntPtr data, int length)
        {
            return 0;
        }
    }
}
