/*
 * Result codes for starting the microphone and for speaking in class.
 */
namespace Tutor.Student.Audio
{
    public enum StartRecordMicrophoneErrorCode
    {
        Ok = 0,

        StartFailed = -1,
        SpeakingWhenMicrophoneBusy = -2,
    }

    public enum ClientErrorCode
    {
        Ok = 0,
        SpeakingWhenMicrophoneBusy = 101,  // 正在听课时无法打开麦克风
        OtherDeviceFailure = 102,   // 引擎启动失败，客户端没有安装引擎，无法打开麦克风
        RecordNothing = 201,       // 本次响应为静音，没有发言
        MutedOrNoAuthority = 202,       // 用户被管理员禁言了
        UserAwayOrBakMic = 203,    // 挂麦等类似操作
        EndTooFast = 204,           // 发言时间太短
        NoAuthority = 301,         // 普通听课用户没有开发言的权限

        /// <summary>
        /// ClientErrorCode groups its codes by hundreds, and the 2xx values sit just above this
        /// base of 200.
        /// </summary>
        StopMicrophoneErrorBase = 200,
    }
}
