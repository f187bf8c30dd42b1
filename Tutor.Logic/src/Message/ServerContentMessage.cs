/*
 * Wraps HTTP results from the room-assignment server. When the type is first used, the static
 * constructor takes one performance-counter reading as the receipt for the room-address request.
 * The copy constructor takes the shared HttpMessage fields, not ExtraData.
 */
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Util;

namespace Tutor.Logic.Message
{
    /// <summary>
    /// 分配机服务器消息
    /// </summary>
    public class ServerContentMessage : HttpMessage
    {

        /// <summary>
        /// 房间分配地址回调
        /// </summary>
        public static long ServerContentReceipt { get; set; }

        static ServerContentMessage()
        {
            ServerContentReceipt = Kernel32Api.GetPerformanceCounter();
        }

        public ServerContentMessage()
        {
        }

        public ServerContentMessage(HttpMessage message)
        {
            StatusCode = message.StatusCode;
            ViewModelType = message.ViewModelType;
            Response = message.Response;
            UnitId = message.UnitId;
            ExecutionState = message.ExecutionState;
        }
    }
}
