// Stand-in for the native live engine wrapper (not the real engine), only the members the project calls.
using System;
using System.Runtime.InteropServices;
using Tutor.EngineWrapper;

namespace TutorEngineAdapter.sylafen
{
    public enum AppType
    {
        PC,
        WPF_CLIENT,
        POPO2,
        MBIZ_P
    }

    public enum ConnectType
    {
        FIRST_CONNECT
    }

    public enum ServerStatus
    {
    }

    public enum StreamType
    {
        kStreamDefault = 0,
        STREAM_TYPE_DEFAULT = kStreamDefault,
        Default = kStreamDefault,
        MASTER = kStreamDefault,
        Video = kStreamDefault,
        camera0 = kStreamDefault,
        kStreamTypeHD = 1,
        StreamHD = kStreamTypeHD,
        streamTypeHigh = kStreamTypeHD,
        kStreamAux = 2,
        kStreamAuxSecond = 3,
        STREAM_UPSTREAM = 4,
        STREAM_DOWNSTREAM = 5,
        STREAM_VIDEO = 6
    }

    public enum AudioSpatialPosition
    {
        TSP_ALL = 0,
        Left = 1,
        TSP_MIDDLE = 2,
        Centered = TSP_MIDDLE,
        Right = 3
    }

    public enum AudioVideoType
    {
        Audio,
        Video
    }

    public enum ServiceStatus
    {
        ServiceStart,
        SericeStop
    }

    public enum DisconnectCode
    {
        DISCONNECT_PEER_EPISODE,
        Left = DISCONNECT_PEER_EPISODE
    }

    public enum EngineLogLevel
    {
        Verbose = 1,
        Debug = 2,
        Info = 3,
        Warning = 4,
        Error = 5
    }

    public enum MediaType
    {
        MEDIATYPE_VIDEO = 1
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct UDPNetworkStatistics
    {
        public int upward_score;
        public int downward_score;
        public int total_score;
        public long timestamp;
        public ServerStatus server_status;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class EdgeServerWpf
    {
        public string host;
        public int audio_rtp_port;
        public int audio_rtcp_port;
        public int video_rtp_port;
        public int video_rtcp_port;
        public int profile_rtp_port;
        public int profile_rtcp_port;
        public int video_fec_rtp_port;
        public int measure_port;
        public int rp_idc_id;
        public byte is_used;
        public UDPNetworkStatistics udp_network_statistics;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class RoomServerWpf
    {
        public string host;
        public int port;
        public int total_score;
        public long timestamp;
        public ServerStatus server_status;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RoomTicket
    {
        public string sessionCookie;
        public string persistentCookie;
        public string signature;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TicketWpf
    {
        public int id;
        public int user_id;
        public int team_id;
        public int user_type;
        public AppType app_type;
        public ConnectType connect_type;
        public string signature;
        public string cookie;
        public CppBytes feature;
        public string app_version;
        public string engine_parameters;
        public IntPtr audio_edge_servers;
        public int audio_edge_servers_length;
        public IntPtr video_edge_servers;
        public int video_edge_servers_length;
        public IntPtr room_servers;
        public int room_servers_length;
        public bool use_media_client;
        public EngineNetworkType network_type;
        public string scheduler_host;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MediaInfo
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NetworkQos
    {
        public int user_id;
        public int score;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Packet
    {
        public IntPtr data;
        public uint size;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct PacketInfo
    {
        public bool is_audio;
        public bool is_rtp;
    }
}
