/*
 * Carries one room server's host, port, status and score as JSON, and converts to and from the
 * engine's RoomServerWpf.
 */
using Newtonsoft.Json;
using TutorEngineAdapter.sylafen;

namespace Tutor.Logic.Assigner
{
    [JsonObject(MemberSerialization.OptIn)]
    public class RoomServerVo
    {
        [JsonProperty(PropertyName = "host", NullValueHandling = NullValueHandling.Ignore)]
        public string Host { get; set; }

        /// <summary>
        /// Alias is not touched by either conversion.
        /// </summary>
        [JsonProperty(PropertyName = "alias", NullValueHandling = NullValueHandling.Ignore)]
        public string Alias { get; set; }

        [JsonProperty(PropertyName = "port", NullValueHandling = NullValueHandling.Ignore)]
        public int Port { get; set; }

        [JsonProperty(PropertyName = "timestamp", NullValueHandling = NullValueHandling.Ignore)]
        public long Timestamp { get; set; }

        [JsonProperty(PropertyName = "totalScore", NullValueHandling = NullValueHandling.Ignore)]
        public int TotalScore { get; set; }

        /// <summary>
        /// Stored as the engine ServerStatus number and cast back to the enum in ToRoomServerWpf
        /// with no range check.
        /// </summary>
        [JsonProperty(PropertyName = "serverStatus", NullValueHandling = NullValueHandling.Ignore)]
        public int ServerStatus { get; set; }

        public static RoomServerVo FromRoomServerWpf(RoomServerWpf server)
        {
            return new RoomServerVo
            {
                Host = server.host,
                Port = server.port,
                ServerStatus = (int) server.server_status,
                Timestamp = server.timestamp,
                TotalScore = server.total_score
            };
        }

        public RoomServerWpf ToRoomServerWpf()
        {
            // TotalScore is not carried back: the engine object always gets total_score 0, and
            // only host, port, timestamp and status round-trip.
            return new RoomServerWpf
            {
                host = Host,
                port = Port,
                total_score = 0,
                timestamp = Timestamp,
                server_status = (ServerStatus) ServerStatus
            };
        }
    }
}
