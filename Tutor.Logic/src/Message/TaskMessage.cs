/*
 * Reports a task's execution state together with an untyped extra payload; it is a BaseMessage,
 * not an HttpMessage.
 */
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;

namespace Tutor.Logic.Message
{
    /// <summary>
    /// 任务通知消息
    /// </summary>
    public class TaskMessage : BaseMessage
    {
        public TaskExecutionState ExecutionState { get; set; }
        public object ExtraData { get; set; }


        public TaskMessage()
        {
        }
    }
}
