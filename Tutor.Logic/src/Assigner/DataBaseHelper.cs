/*
 * Maps edge and room servers to LINQ to SQL rows and converts them to and from two other shapes:
 * the JSON value objects in Foundation.json and the engine structures EdgeServerWpf and
 * RoomServerWpf. Converting from a value object fills only the address, alias, ports and type.
 * CopyTo builds an engine structure from a row. Converting from an engine structure writes back
 * the measured scores, timestamp, status and usage flag. The engine's ServerStatus enum is stored
 * as an int and cast on each crossing. The row Id is never touched by any converter, so it stays
 * whatever the database assigned.
 */
using System.Data.Linq.Mapping;
using TutorEngineAdapter.sylafen;

namespace Tutor.Logic.Assigner
{
    #region EdgeServerItem
    /// <summary>
    /// One row per edge server: the host, six ports (audio, video and profile, each with an RTP and
    /// an RTCP port), a usage flag, network scores, a status and a type.
    /// </summary>
    [Table(Name = "edgeserver")]
    public class EdgeServerItem
    {
        /// <summary>
        ///     服务器ID
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true)]
        public int Id { get; set; }
        /// <summary>
        /// 服务器地址Host
        /// </summary>
        [Column(Name = "host")]
        public string Host { get; set; }
        /// <summary>
        /// 服务器别名
        /// </summary>
        [Column(Name = "alias", CanBeNull = true)]
        public string Alias { get; set; }
        /// <summary>
        /// 音频rtp端口
        /// </summary>
        [Column(Name = "audioRTPPort")]
        public int AudioRtpPort { get; set; }
        /// <summary>
        /// 音频rtcp端口
        /// </summary>
        [Column(Name = "audioRTCPPort")]
        public int AudioRtcpPort { get; set; }
        /// <summary>
        /// 视频rtp端口
        /// </summary>
        [Column(Name = "videoRTPPort")]
        public int VideoRtpPort { get; set; }
        /// <summary>
        /// 视频rtcp端口
        /// </summary>
        [Column(Name = "videoRTCPPort")]
        public int VideoRtcpPort { get; set; }
        /// <summary>
        /// PILOT画布音频(XXXPILOT)rtp端口
        /// </summary>
        [Column(Name = "profileRTPPort")]
        public int ProfileRtpPort { get; set; }
        /// <summary>
        /// PILOT画布音频(XXXPILOT)rtcp端口
        /// </summary>
        [Column(Name = "profileRTCPPort")]
        public int ProfileRtcpPort { get; set; }
        /// <summary>
        /// 是否被使用
        /// </summary>
        [Column(Name = "isUsed")]
        public int IsUsed { get; set; }
        /// <summary>
        /// 连接此edgeserver时上行分数
        /// </summary>
        [Column(Name = "upwardScore")]
        public int UpwardScore { get; set; }
        /// <summary>
        /// 连接此edgeserver时下行分数
        /// </summary>
        [Column(Name = "downwardScore")]
        public int DownwardScore { get; set; }
        /// <summary>
        /// 总分数
        /// </summary>
        [Column(Name = "totalScore")]
        public int TotalScore { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        [Column(Name = "timestamp")]
        public long Timestamp { get; set; }
        /// <summary>
        /// 服务器状态
        /// </summary>
        [Column(Name = "serverStatus")]
        public int ServerStatus { get; set; }
        /// <summary>
        /// 服务器类型
        /// </summary>
        [Column(Name = "edgeServerType")]
        public int EdgeServerType { get; set; }
    }
    /// <summary>
    /// Maps a separate table keyed by the same server Id that holds only the score, timestamp and
    /// status columns. Nothing in this file converts to or from it.
    /// </summary>
    [Table(Name = "edgeserverstatistics")]
    public class EdgeServerStatistics
    {
        /// <summary>
        ///     服务器ID
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true)]
        public int Id { get; set; }

        /// <summary>
        /// 连接此edgeserver时上行分数
        /// </summary>
        [Column(Name = "upwardScore")]
        public int UpwardScore { get; set; }
        /// <summary>
        /// 连接此edgeserver时下行分数
        /// </summary>
        [Column(Name = "downwardScore")]
        public int DownwardScore { get; set; }
        /// <summary>
        /// 总分数
        /// </summary>
        [Column(Name = "totalScore")]
        public int TotalScore { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        [Column(Name = "timestamp")]
        public long Timestamp { get; set; }
        /// <summary>
        /// 服务器状态
        /// </summary>
        [Column(Name = "serverStatus")]
        public int ServerStatus { get; set; }
    }
    public static class EdgeServerItemExt
    {
        /// <summary>
        /// Builds a new engine structure from the row. Alias, Id and EdgeServerType are not carried
        /// over. The scores go into the nested UDPNetworkStatistics.
        /// </summary>
        public static EdgeServerWpf CopyTo(this EdgeServerItem edgeServer)
        {
            return new EdgeServerWpf
                       {
                           host = edgeServer.Host,
                           audio_rtp_port = edgeServer.AudioRtpPort,
                           audio_rtcp_port = edgeServer.AudioRtcpPort,
                           video_rtp_port = edgeServer.VideoRtpPort,
                           video_rtcp_port = edgeServer.VideoRtcpPort,
                           profile_rtp_port = edgeServer.ProfileRtpPort,
                           profile_rtcp_port = edgeServer.ProfileRtcpPort,
                           udp_network_statistics = new UDPNetworkStatistics
                           {
                               upward_score = edgeServer.UpwardScore,
                               downward_score = edgeServer.DownwardScore,
                               total_score = edgeServer.TotalScore,
                               timestamp = edgeServer.Timestamp,
                               server_status = (ServerStatus)edgeServer.ServerStatus
                           },
                           is_used = (byte)edgeServer.IsUsed
                   };
        }
        /// <summary>
        /// Refreshes only the configured fields from a value object. Scores, status, timestamp and
        /// IsUsed are left as they were, so measured values survive a refresh of the address or
        /// ports.
        /// </summary>
        public static void CopyFrom(this EdgeServerItem edgeServer, Foundation.json.EdgeServerVO vo)
        {
            edgeServer.Host = vo.Host;
            edgeServer.Alias = vo.Alias;
            edgeServer.AudioRtpPort = vo.AudioRtpPort;
            edgeServer.AudioRtcpPort = vo.AudioRtcpPort;
            edgeServer.VideoRtpPort = vo.VideoRtpPort;
            edgeServer.VideoRtcpPort = vo.VideoRtcpPort;
            edgeServer.ProfileRtpPort = vo.ProfileRtpPort;
            edgeServer.ProfileRtcpPort = vo.ProfileRtcpPort;
            edgeServer.EdgeServerType = vo.EdgeServerType;
        }
        /// <summary>
        /// Copies everything the engine reports back onto the row, overwriting the ports, scores
        /// and status. Alias and EdgeServerType are kept, because the engine structure has no place
        /// for them.
        /// </summary>
        public static void CopyFrom(this EdgeServerItem edgeServer, EdgeServerWpf server)
        {
            edgeServer.Host = server.host;
            edgeServer.AudioRtpPort = server.audio_rtp_port;
            edgeServer.AudioRtcpPort = server.audio_rtcp_port;
            edgeServer.VideoRtpPort = server.video_rtp_port;
            edgeServer.VideoRtcpPort = server.video_rtcp_port;
            edgeServer.ProfileRtpPort = server.profile_rtp_port;
            edgeServer.ProfileRtcpPort = server.profile_rtcp_port;
            edgeServer.IsUsed = server.is_used;
            edgeServer.ServerStatus = (int)server.udp_network_statistics.server_status;
            edgeServer.UpwardScore = server.udp_network_statistics.upward_score;
            edgeServer.DownwardScore = server.udp_network_statistics.downward_score;
            edgeServer.TotalScore = server.udp_network_statistics.total_score;
            edgeServer.Timestamp = server.udp_network_statistics.timestamp;
        }
    }
    #endregion

    #region RoomServerItem
    /// <summary>
    /// One row per room server: host, alias, port, and the latest score, timestamp and status.
    /// </summary>
    [Table(Name = "roomserver")]
    public class RoomServerItem
    {
        /// <summary>
        /// Takes only the address, alias and port from the value object. Score, status and
        /// timestamp keep their current values.
        /// </summary>
        public void CopyValueFrom(Foundation.json.RoomServerVO vo)
        {
            Host = vo.Host;
            Alias = vo.Alias;
            Port = vo.Port;
        }
        /// <summary>
        ///     服务器ID
        /// </summary>
        [Column(Name = "id", IsPrimaryKey = true)]
        public int Id { get; set; }
        /// <summary>
        /// 服务器地址Host
        /// </summary>
        [Column(Name = "host")]
        public string Host { get; set; }
        /// <summary>
        /// 服务器别名
        /// </summary>
        [Column(Name = "alias", CanBeNull = true)]
        public string Alias { get; set; }
        /// <summary>
        /// 端口
        /// </summary>
        [Column(Name = "port")]
        public int Port { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        [Column(Name = "timestamp")]
        public long Timestamp { get; set; }
        /// <summary>
        /// 总分数
        /// </summary>
        [Column(Name = "totalScore")]
        public int TotalScore { get; set; }
        /// <summary>
        /// 服务器状态
        /// </summary>
        [Column(Name = "serverStatus")]
        public int ServerStatus { get; set; }
    }

    public static class RoomServerItemExt
    {
        /// <summary>
        /// The row's TotalScore is not sent: total_score is always set to 0 here. Alias and Id are
        /// also left out.
        /// </summary>
        public static RoomServerWpf CopyTo(this RoomServerItem roomServer)
        {
            return new RoomServerWpf
                   {
                       host = roomServer.Host,
                       port = roomServer.Port,
                       total_score = 0,
                       timestamp = roomServer.Timestamp,
                       server_status = (ServerStatus)roomServer.ServerStatus
                   };
        }
        /// <summary>
        /// Writes the engine's status, timestamp and score onto the row. Alias and Id are not
        /// touched.
        /// </summary>
        public static void CopyFrom(this RoomServerItem roomServer, RoomServerWpf server)
        {
            roomServer.Host = server.host;
            roomServer.Port = server.port;
            roomServer.ServerStatus = (int)server.server_status;
            roomServer.Timestamp = server.timestamp;
            roomServer.TotalScore = server.total_score;
        }
    }
    #endregion
}
