/*
 * Defines the combined connection and playback error codes. Network and server failures use the
 * 200 to 500 range, and replay, engine-creation and player failures use 600, 700 and 800.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation;
using Tutor.Foundation.Interface;

namespace Tutor.Logic
{
    namespace Message
    {
        /// <summary>
        /// Values are explicit and sparse, so casting an arbitrary int can yield a code that names
        /// no member.
        /// </summary>
        public enum CombineErrorCode
        {
            // 服务器返回错误/或者主动断开
            kActiveDisconnect = 200,

            // 媒体服务器连接失败
            kMediaConnectError = 300,

            // 网络连接失败
            kNetworkError = 400,

            // 401 https 验证失败
            kUnauthorized = 401,

            // 402 重连超时(60秒内无法恢复)
            kConnectOvertime = 402,

            // 403 服务器主动断开
            kPassiveDisconnect = 403,

            // 407 解包失败
            kReceiveError = 407,

            // 409 被顶下线
            kReceiveKick = 409,

            // 500 内部错误，比如WSA_NOT_INITIALISED等
            kInternalError = 500,

            // 回放饥饿错误码
            kErrorReplayStarving = 600,

            // 初始化错误
            kErrorCreateEngine = 700,

            // 错误播放
            kErrorLivePlayer = 800,

        }
    }
}
