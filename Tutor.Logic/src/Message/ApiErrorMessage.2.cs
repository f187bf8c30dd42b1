/*
 * Wraps a failed HTTP result and reads the "message" field from its JSON body. ErrorMessage gives
 * null when Response is not a string or when parsing fails.
 */
using System;

namespace Tutor.Logic.Message
{
    public class ApiErrorMessage : HttpMessage
    {
        public Type ApiType { get; set; }

        public string ErrorMessage
        {
            get
            {
                try
                {
                    // Any exception is caught and turned into null. This covers malformed JSON,
                    // and also a body of JSON null, which makes .message throw.
                    if (Response is not string responseString)
                        return null;
                    var typeToeDeserialize = new
                        {
                            message = string.Empty
                        };
                    return Newtonsoft.Json.JsonConvert.DeserializeAnonymousType(responseString, typeToeDeserialize).message;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Copies only the HttpMessage fields from msg, so ApiType starts out null.
        /// </summary>
        public ApiErrorMessage(HttpMessage msg)
            : base(msg)
        {
        }
    }
}
