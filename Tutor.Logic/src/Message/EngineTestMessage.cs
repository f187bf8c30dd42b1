/*
 * An UpdateMessage that also carries an untyped Server object alongside the base class's command
 * type and data.
 */
using global::Tutor.Foundation.Proto;


namespace Tutor.Logic.Message
{
    /// <summary>
    /// 测试通知消息
    /// </summary>
    public class EngineTestMessage : UpdateMessage
    {
        // 测试对象
        public object Server { get; set; }

        public EngineTestMessage()
        {
        }
    }
}
