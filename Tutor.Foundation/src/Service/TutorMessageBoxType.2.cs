/*
 * Message box button layouts; every member except None carries a MessageBoxDisplay attribute with
 * three strings, and Ok is the default in ShowMessageBox.
 */
namespace Tutor.Foundation.Service
{
    public enum TutorMessageBoxType
    {
        None = 0,
        /// <summary>
        /// The first string is the same on every member; the second is empty only for Ok and
        /// OkIKnow.
        /// </summary>
        [MessageBoxDisplay("提示", "", "确定")]
        Ok = 1,
        [MessageBoxDisplay("提示", "确定", "取消")]
        OkCancel = 2,
        [MessageBoxDisplay("提示", "", "我知道了")]
        OkIKnow = 3,
        [MessageBoxDisplay("提示", "重试", "取消")]
        RetryCancel = 4,
        [MessageBoxDisplay("提示", "重试", "退出")]
        RetryQuit = 5,
        [MessageBoxDisplay("提示", "重新获取", "退出")]
        ReacquireQuit = 6,
        [MessageBoxDisplay("提示", "重新连接", "退出")]
        ReconnectQuit = 7
    }
}
