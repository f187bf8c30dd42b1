/*
 * Carries an HTTP response's body, status, server date, cookies and innermost exception as a
 * message.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Tutor.Foundation.Thread;

namespace Tutor.Logic.Message
{
    public class HttpMessage : BaseMessage
    {
        public object Response { get; set; }

        public Exception InnermostException { get; set; }

        public HttpStatusCode StatusCode { get; set; }
        public DateTime? DateTime { get; set; }

        public List<string> Cookie { get; set; }

        public TaskExecutionState ExecutionState { get; set; }

        public object ExtraData { get; set; }

        /// <summary>
        /// Copies each field. The cookie list is the same object, so changes made through either
        /// message show in both.
        /// </summary>
        public HttpMessage(HttpMessage message)
        {
            Response = message.Response;
            InnermostException = message.InnermostException;
            StatusCode = message.StatusCode;
            DateTime = message.DateTime;
            Cookie = message.Cookie;
        }

        public HttpMessage() { }
    }
}
