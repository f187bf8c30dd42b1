// Stand-in for the native live engine wrapper (not the real engine), only the members the project calls.
using System;
using System.Runtime.InteropServices;
using TutorEngineAdapter.sylafen;

namespace Tutor.EngineWrapper
{
    [StructLayout(LayoutKind.Sequential)]
    public struct CommandClientConfig
    {
        public AppType app_type;
        public string app_version;
        public int user_id;
        public int room_id;
        public int team_id;
        public int user_role;
        public CppBytes features;
        public CppBytes auth_extension;
        public string scheduler_server;
        public int live_message_version;
        public RoomTicket ticket;
    }

    public delegate void OnUserDataCallback(CppBytes data);

    public delegate void OnConnectingCallback();

    public delegate void OnConnectedCallback();

    public delegate void OnReconnectingCallback(CppString reason);

    public delegate void OnDisconnectedCallback(DisconnectCode code, int subCode, CppString errorMsg);

    [StructLayout(LayoutKind.Sequential)]
    public class CommandClientCallbacks
    {
        public OnUserDataCallback OnUserData;
        public OnConnectingCallback OnConnecting;
        public OnConnectedCallback OnConnected;
        public OnReconnectingCallback OnReconnecting;
        public OnDisconnectedCallback OnDisconnected;
    }
}
