/*
 * Wraps the HTTP result of the all-correct keynote info request. When the type is first used, the
 * static constructor takes one performance-counter reading as the request's receipt. The copy
 * constructor takes the shared HttpMessage fields but not ExtraData.
 */
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Util;

namespace Tutor.Logic.Message
{
    public class AllCorrectKeynoteInfoMessage : HttpMessage
    {

        public static long AllCorrectKeynoteInfoReceipt { get; set; }

        static AllCorrectKeynoteInfoMessage()
        {
            AllCorrectKeynoteInfoReceipt = Kernel32Api.GetPerformanceCounter();
        }



        public AllCorrectKeynoteInfoMessage()
        {
        }

        public AllCorrectKeynoteInfoMessage(HttpMessage message)
        {
            StatusCode = message.StatusCode;
            ViewModelType = message.ViewModelType;
            Response = message.Response;
            UnitId = message.UnitId;
            ExecutionState = message.ExecutionState;
        }
    }
}
