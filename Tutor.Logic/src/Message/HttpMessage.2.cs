/*
 * Holds the outcome of an HTTP call: response object, innermost exception, status code, optional
 * date and cookies. Its copy constructor lets derived messages rewrap an existing result.
 * IsNonHttpException tells web, socket and curl transport exceptions apart from all other
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Net;
using CurlCLIWrapper;
using System.Net.Sockets;
using System.Net.NetworkInformation;


namespace Tutor.Logic.Message
{
    public class HttpMessage : BaseMessage
    {
        public object Response { get; set; }

        public Exception InnermostException { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        public DateTime? DateTime { get; set; }

        public List<string> Cookie { get; set; }

        /// <summary>
        /// A shallow copy: the Cookie list and the Response object are shared with the source, so
        /// editing one message's list changes the other's. A null message throws.
        /// </summary>
        public HttpMessage(HttpMessage message)
        {
            Response = message.Response;
            InnermostException = message.InnermostException;
            StatusCode = message.StatusCode;
            DateTime = message.DateTime;
            Cookie = message.Cookie;
        }

        public HttpMessage()
        {
        }
    }

    public static class ExceptionHttpExtension
    {
        public static bool IsNonHttpException(this Exception exception)
        {
            return exception is WebException || exception is SocketException || exception is CurlException;
        }
    }
}
