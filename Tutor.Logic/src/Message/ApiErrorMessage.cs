/*
 * Wraps a failed HTTP message together with the API type and reads a server error text from its
 * response.
 */
using Newtonsoft.Json;
using System;

namespace Tutor.Logic.Message
{
    public class ApiErrorMessage : HttpMessage
    {
        public ApiErrorMessage(HttpMessage msg)
            : base(msg)
        {
        }

        public Type ApiType { get; set; }

        /// <summary>
        /// Returns the "message" field of a JSON string response. It returns null when the response
        /// is not a string or cannot be parsed, since every exception is swallowed.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                try
                {
                    var str = Response as string;
                    if (str == null)
                        return null;

                    var define = new {message = string.Empty};
                    var error = JsonConvert.DeserializeAnonymousType(str, define);

                    return error.message;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }
}
