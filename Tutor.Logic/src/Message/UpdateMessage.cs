/*
 * Pairs a CommandType with one untyped payload; EngineTestMessage derives from it.
 */
using Tutor.Foundation.Proto;


namespace Tutor.Logic.Message
{
    /// <summary>
    /// 更新运行配置通知消息
    /// </summary>
    public class UpdateMessage : BaseMessage
    {
        public object Data1 { get; set; }
        public CommandType CommandType { get; set; }

        public UpdateMessage()
        {
        }
    }
}
