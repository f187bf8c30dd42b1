/*
 * Reports an error through a Tutor error code, an HTTP status and untyped data. The constructor
 * starts the error code and unit id at Undefined instead of their defaults.
 */
using System.Net;
using Tutor.Foundation.Proto;
using Tutor.Logic.Unit;

namespace Tutor.Logic.Message
{
    /// <summary>
    /// Tutor 错误消息
    /// </summary>
    public class UnitErrorMessage : BaseMessage
    {
        public UnitErrorMessage()
        {
            ErrorCode = TutorErrorCode.Undefined;
            UnitId = UnitId.Undefined;
        }

        public TutorErrorCode ErrorCode { get; set; }

        /// <summary>
        /// http 状态码
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }

        public object Data { get; set; }
    }
}
