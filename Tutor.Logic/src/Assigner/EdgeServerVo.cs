/*
 * Carries one edge media server's address, RTP/RTCP ports and network scores as JSON, and converts
 * to and from the engine's EdgeServerWpf. The engine type nests the scores, timestamp and status
 * in udp_network_statistics, while this class keeps them flat beside the ports. A round trip
 * through both conversions keeps every mapped field except Alias, which exists only on the JSON
 * side.
 */
using Newtonsoft.Json;
using TutorEngineAdapter.sylafen;

namespace Tutor.Logic.Assigner
{
    /// <summary>
    /// Only members marked with JsonProperty take part; when reading, a JSON null is skipped and
    /// leaves the default, such as 0 for a port.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EdgeServerVo
    {
        [JsonProperty(PropertyName = "host", NullValueHandling = NullValueHandling.Ignore)]
        public string Host { get; set; }

        /// <summary>
        /// Neither conversion sets or copies Alias.
        /// </summary>
        [JsonProperty(PropertyName = "alias", NullValueHandling = NullValueHandling.Ignore)]
        public string Alias { get; set; }

        /// <summary>
        /// Each port property maps one-to-one to the engine field of the matching snake_case name,
        /// e.g. AudioRtpPort to audio_rtp_port.
        /// </summary>
        [JsonProperty(PropertyName = "audioRTPPort", NullValueHandling = NullValueHandling.Ignore)]
        public int AudioRtpPort { get; set; }

        [JsonProperty(PropertyName = "audioRTCPPort", NullValueHandling = NullValueHandling.Ignore)]
        public int AudioRtcpPort { get; set; }

        [JsonProperty(PropertyName = "videoRTPPort", NullValueHandling = NullValueHandling.Ignore)]
        public int VideoRtpPort { get; set; }

        [JsonProperty(PropertyName = "videoRTCPPort", NullValueHandling = NullValueHandling.Ignore)]
        public int VideoRtcpPort { get; set; }

        [JsonProperty(PropertyName = "profileRTPPort", NullValueHandling = NullValueHandling.Ignore)]
        public int ProfileRtpPort { get; set; }

        [JsonProperty(PropertyName = "profileRTCPPort", NullValueHandling = NullValueHandling.Ignore)]
        public int ProfileRtcpPort { get; set; }

        [JsonProperty(PropertyName = "videoFecRtpPort", NullValueHandling = NullValueHandling.Ignore)]
        public int VideoFecRtpPort { get; set; }

        [JsonProperty(PropertyName = "rpIdcId", NullValueHandling = NullValueHandling.Ignore)]
        public int RpIdcId { get; set; }

        [JsonProperty(PropertyName = "measurePort", NullValueHandling = NullValueHandling.Ignore)]
        public int MeasurePort { get; set; }

        /// <summary>
        /// Kept as int here but cast to byte for the engine, so only values 0 to 255 pass through
        /// unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "isUsed", NullValueHandling = NullValueHandling.Ignore)]
        public int IsUsed { get; set; }

        [JsonProperty(PropertyName = "upwardScore", NullValueHandling = NullValueHandling.Ignore)]
        public int UpwardScore { get; set; }

        [JsonProperty(PropertyName = "downwardScore", NullValueHandling = NullValueHandling.Ignore)]
        public int DownwardScore { get; set; }

        [JsonProperty(PropertyName = "totalScore", NullValueHandling = NullValueHandling.Ignore)]
        public int TotalScore { get; set; }

        [JsonProperty(PropertyName = "timestamp", NullValueHandling = NullValueHandling.Ignore)]
        public long Timestamp { get; set; }

        /// <summary>
        /// Holds the engine ServerStatus enum as its number; casting back accepts any int,
        /// including numbers with no named member.
        /// </summary>
        [JsonProperty(PropertyName = "serverStatus", NullValueHandling = NullValueHandling.Ignore)]
        public int ServerStatus { get; set; }

        /// <summary>
        /// Reads udp_network_statistics without a null check, so the server passed in must have
        /// that object set.
        /// </summary>
        public static EdgeServerVo FromEdgeServerWpf(EdgeServerWpf server)
        {
            return new EdgeServerVo
            {
                Host = server.host,
                AudioRtpPort = server.audio_rtp_port,
                AudioRtcpPort = server.audio_rtcp_port,
                VideoRtpPort = server.video_rtp_port,
                VideoRtcpPort = server.video_rtcp_port,
                ProfileRtpPort = server.profile_rtp_port,
                ProfileRtcpPort = server.profile_rtcp_port,
                VideoFecRtpPort = server.video_fec_rtp_port,
                MeasurePort = server.measure_port,
                IsUsed = server.is_used,
                ServerStatus = (int) server.udp_network_statistics.server_status,
                UpwardScore = server.udp_network_statistics.upward_score,
                DownwardScore = server.udp_network_statistics.downward_score,
                TotalScore = server.udp_network_statistics.total_score,
                Timestamp = server.udp_network_statistics.timestamp,
                RpIdcId = server.rp_idc_id
            };
        }

        /// <summary>
        /// Creates a new UDPNetworkStatistics on each call to hold the flat score, timestamp and
        /// status values.
        /// </summary>
        public EdgeServerWpf ToEdgeServerWpf()
        {
            return new EdgeServerWpf
            {
                host = Host,
                audio_rtp_port = AudioRtpPort,
                audio_rtcp_port = AudioRtcpPort,
                video_rtp_port = VideoRtpPort,
                video_rtcp_port = VideoRtcpPort,
                profile_rtp_port = ProfileRtpPort,
                profile_rtcp_port = ProfileRtcpPort,
                video_fec_rtp_port = VideoFecRtpPort,
                measure_port = MeasurePort,
                udp_network_statistics = new UDPNetworkStatistics
                {
                    upward_score = UpwardScore,
                    downward_score = DownwardScore,
                    total_score = TotalScore,
                    timestamp = Timestamp,
                    server_status = (ServerStatus) ServerStatus
                },
                is_used = (byte) IsUsed,
                rp_idc_id = RpIdcId
            };
        }
    }
}
