/*
 * Wraps HTTP results for episode requests. When the type is first used, the static constructor
 * reads the performance counter twice in succession, giving the detail and list requests separate
 * receipt values. The copy constructor moves the shared HttpMessage fields into this type.
 */
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Util;

namespace Tutor.Logic.Message
{
    /// <summary>
    /// 节源管理消息,用于封装录播/直播/同屏 节源信息
    /// </summary>
    public class EpisodeMessage : HttpMessage
    {

        /// <summary>
        /// 节源详情接口
        /// </summary>
        public static long EpisodeDetailReceipt { get; set; }

        /// <summary>
        /// 节源列表接口
        /// </summary>
        public static long EpisodeListReceipt { get; set; }


        public string Status { get; set; }

        static EpisodeMessage()
        {

            EpisodeDetailReceipt = Kernel32Api.GetPerformanceCounter();
            EpisodeListReceipt = Kernel32Api.GetPerformanceCounter();
        }

        public EpisodeMessage()
        {
        }

        /// <summary>
        /// Status is not set here and stays null until assigned; ExtraData from the source is not
        /// carried over.
        /// </summary>
        public EpisodeMessage(HttpMessage message)
        {
            StatusCode = message.StatusCode;
            ViewModelType = message.ViewModelType;
            Response = message.Response;
            UnitId = message.UnitId;
            ExecutionState = message.ExecutionState;
        }
    }
}
