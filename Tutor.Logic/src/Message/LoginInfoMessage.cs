/*
 * Wraps the HTTP result of a login request together with its cookies, which the copy constructor
 * reads out of the source's ExtraData.
 */
using System.Collections.Generic;
using Tutor.Foundation.Util;

namespace Tutor.Logic.Message
{
    /// <summary>
    /// 账户信息消息
    /// </summary>
    public class LoginInfoMessage : HttpMessage
    {
        public IEnumerable<string> Cookies { get; set; }

        public LoginInfoMessage()
        {
        }

        public LoginInfoMessage(HttpMessage message)
        {
            StatusCode = message.StatusCode;
            // The as cast gives null when ExtraData is missing or is not a List<string>, so
            // Cookies may be null.
            Cookies = message.ExtraData as List<string>;
            ViewModelType = message.ViewModelType;
            Response = message.Response;
            UnitId = message.UnitId;
            ExecutionState = message.ExecutionState;
        }
    }
}
