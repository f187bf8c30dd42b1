// Stand-in for the native live engine wrapper (not the real engine), only the members the project calls.
using System;
using System.Runtime.InteropServices;
using TutorEngineAdapter.sylafen;

namespace Tutor.EngineWrapper
{
    [StructLayout(LayoutKind.Sequential)]
    public struct LiveClientConfig
    {
        public IntPtr HttpDelegates;
        public IntPtr LarkDelegates;
        public IntPtr LoggerDelegate;
        public IntPtr CacheExecutorDelegate;
        public IntPtr NetstatExecutorDelegates;
    }

    public enum HttpMethod
    {
        Get,
        Post
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct HttpHeader
    {
        public string Name;
        public string Value;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct HttpRequest
    {
        public string Url;
        public HttpMethod Method;
        public CppArray<HttpHeader> Headers;
        public CppBytes Body;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct HttpResponse
    {
        public int StatusCode;
        public CppArray<HttpHeader> Headers;
        public CppBytes Body;
    }

    public delegate void HttpSuccessDelegate(HttpResponse response, IntPtr callback);

    public delegate void HttpFailedDelegate(string error, IntPtr callback);

    [StructLayout(LayoutKind.Sequential)]
    public struct ExecutorInternalCallback
    {
        public HttpSuccessDelegate OnSuccess;
        public HttpFailedDelegate OnFailed;
    }

    public delegate void HttpExecuteDelegate(ExecutorInternalCallback internalCallback, HttpRequest request, IntPtr callback);

    [StructLayout(LayoutKind.Sequential)]
    public struct HttpDelegates
    {
        public HttpExecuteDelegate ExecuteDelegateMethod;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct EngineLarkDelegates
    {
    }

    public delegate void LogDelegate(int logLevel, CppString logMsg);

    [StructLayout(LayoutKind.Sequential)]
    public struct LoggerDelegate
    {
        public LogDelegate LogDelegateMethod;
    }

    public delegate void ReadCachesDelegate(CppString key, ref byte[] buf, ref int len);

    public delegate void WriteCachesDelegate(CppString key, CppBytes value);

    public delegate void DeleteCachesDelegate(CppString key);

    [StructLayout(LayoutKind.Sequential)]
    public struct CacheExecutorDelegate
    {
        public ReadCachesDelegate OnReadCachesDelegateMethod;
        public WriteCachesDelegate OnWriteCachesDelegateMethod;
        public DeleteCachesDelegate OnDeleteCachesDelegateMethod;
    }

    public enum EngineNetworkType
    {
        eNET_REACHABLE_VIA_WIFI = 1,
        LAN = 5
    }

    public enum EngineSignalStrength
    {
        EMPTY,
        POOR,
        GOOD,
        GREAT
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct PingConfigWpf
    {
        public CppString dest_host;
        public int ttl;
        public int timeout_s;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct PingResultWpf
    {
        public CppString host;
        public bool timeout;
        public int rtt_ms;
    }

    public delegate PingResultWpf PingDelegate(PingConfigWpf config);

    public delegate EngineNetworkType CurrentNetworkTypeDelegate();

    public delegate EngineSignalStrength CurrentSignalStrengthDelegate();

    [StructLayout(LayoutKind.Sequential)]
    public struct NetstatExecutorDelegates
    {
        public PingDelegate OnPingDelegateMethod;
        public CurrentNetworkTypeDelegate OnCurrentNetworkTypeDelegateMethod;
        public CurrentSignalStrengthDelegate OnCurrentSignalStrengthDelegateMethod;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MeasurerConfigWpf
    {
        public int user_role;
        public int room_id;
        public EngineNetworkType net;
        public CppString app_version;
        public AppType app_type;
        public CppString engine_version;
        public int product_id;
        public CppString scheduleServer;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MeasurerResultWpf
    {
    }

    public delegate void MeasurerSuccessDelegate(MeasurerResultWpf result);

    public delegate void MeasurerFailedDelegate(string errorMessage);

    [StructLayout(LayoutKind.Sequential)]
    public struct MeasurerCallback
    {
        public MeasurerSuccessDelegate OnSuccess;
        public MeasurerFailedDelegate OnFailed;
    }
}
