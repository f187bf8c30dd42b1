/*
 * A plain data message in which a busy flag and its loading text travel together; the constructor
 * sets neither.
 */
namespace Tutor.Logic.Message
{
    /// <summary>
    /// 加载消息
    /// </summary>
    public class LoadingMessage : BaseMessage
    {
        /// <summary>是否处于加载状态</summary>
        public bool IsBusy { get; set; }

        /// <summary>正在加载的提示内容</summary>
        public string Content { get; set; }


        public LoadingMessage()
        {
        }
    }
}
