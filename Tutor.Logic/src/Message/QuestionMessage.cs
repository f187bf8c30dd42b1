/*
 * Wraps HTTP results for question requests. When the type is first used, one performance-counter
 * reading is taken in the static constructor and becomes the receipt for the question-details
 * request.
 */
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Util;

namespace Tutor.Logic.Message
{
    /// <summary>
    /// 答疑信息消息
    /// </summary>
    public class QuestionMessage : HttpMessage
    {

        /// <summary>
        /// 获取问题详情
        /// </summary>
        public static long QuestionDetailsReceipt { get; set; }

        static QuestionMessage()
        {

            QuestionDetailsReceipt = Kernel32Api.GetPerformanceCounter();
        
        }

        public QuestionMessage()
        {
        }

        /// <summary>
        /// Copies the shared fields only; ExtraData is not carried over.
        /// </summary>
        public QuestionMessage(HttpMessage message)
        {
            StatusCode = message.StatusCode;
            ViewModelType = message.ViewModelType;
            Response = message.Response;
            UnitId = message.UnitId;
            ExecutionState = message.ExecutionState;
        }
    }
}
