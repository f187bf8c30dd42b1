namespace Tutor.Logic.Message
{
    public enum CombineErrorCode
    {
        /// <summary>
        /// 主动断开
        /// </summary>
        kActiveDisconnect = 200,
        /// <summary>
        /// 连接媒体服务器异常
        /// </summary>
        kMediaConnectError = 300,
        /// <summary>
        /// 网络不通
        /// </summary>
        kNetworkError = 400,
        /// <summary>
        /// 未授权访问
        /// </summary>
        kUnauthorized = 401,
        /// <summary>
        /// 连接超时
        /// </summary>
        kConnectOvertime = 402,
        /// <summary>
        /// 连接被动断开
        /// </summary>
        kPassiveDisconnect = 403,
        /// <summary>
        /// 连接接收错误
        /// </summary>
        kReceiveError = 407,
        /// <summary>
        /// 连接被踢掉
        /// </summary>
        kReceiveKick = 409,
        /// <summary>
        /// 内部错误
        /// </summary>
        kInternalError = 500,
        /// <summary>
        /// 回放被饿死了
        /// </summary>
        kErrorReplayStarving = 600,
        /// <summary>
        /// 底层创建引擎失败
        /// </summary>
        kErrorCreateEngine = 700,
        kErrorLivePlayer = 800,
        NotInCourse = kMediaConnectError,
        StartEngineError = kNetworkError,
        LoginError = kUnauthorized,
        TcpConnectionError = kConnectOvertime,
        VideoConnectionError = kPassiveDisconnect,
        GetClassMembersError = kReceiveError,
        MultiLogin = kReceiveKick,
        TcpDisconnected = kInternalError,
        ReplayFailed = kErrorReplayStarving,
        CreateEngineFailed = kErrorCreateEngine,
    };
}
