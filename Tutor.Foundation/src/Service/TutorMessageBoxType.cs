/*
 * Message box layouts. Each one except None carries a MessageBoxDisplay with three strings, in the
 * order of ShowMessageBox's title, left and right button text. The single-button types leave the
 * left text empty.
 */
namespace Tutor.Foundation.Service
{
    public enum TutorMessageBoxType
    {
        None,
        [MessageBoxDisplay("提示", "", "确定")]
        Ok,
        [MessageBoxDisplay("提示", "确定", "取消")]
        OkCancel,
        [MessageBoxDisplay("提示", "", "我知道了")]
        OkIKnow,
        [MessageBoxDisplay("提示", "重试", "取消")]
        RetryCancel,
        [MessageBoxDisplay("提示", "重试", "退出")]
        RetryQuit,
        [MessageBoxDisplay("提示", "重新获取", "退出")]
        ReacquireQuit,
        [MessageBoxDisplay("提示", "重新连接", "退出")]
        ReconnectQuit
    }
}
