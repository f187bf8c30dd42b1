// Stand-in for NBug (outside code no registry serves): only the members this project calls.
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace NBug.Core.Util.Web
{
    /// <summary>
    /// Builds a multipart/form-data body and posts it with HttpClient; a failed request or a non-success status raises WebException.
    /// </summary>
    public class StreamUpload
    {
        private readonly MultipartFormDataContent _form = new MultipartFormDataContent();
        private string _response;

        private StreamUpload()
        {
        }

        public static StreamUpload Create()
        {
            return new StreamUpload();
        }

        public StreamUpload Add(string name, string value)
        {
            _form.Add(new StringContent(value ?? string.Empty), name);
            return this;
        }

        public StreamUpload Add(Stream stream, string name, string fileName, string contentType)
        {
            // The bytes are copied so that sending (which disposes the request content) leaves the caller's stream open.
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            var content = new ByteArrayContent(buffer.ToArray());
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
            _form.Add(content, name, Path.GetFileName(fileName));
            return this;
        }

        public StreamUpload Upload(string url)
        {
            try
            {
                using (var client = new HttpClient())
                using (var response = client.PostAsync(url, _form).GetAwaiter().GetResult())
                {
                    _response = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                        throw new WebException($"{(int)response.StatusCode} {response.ReasonPhrase}: {_response}", WebExceptionStatus.ProtocolError);
                }
            }
            catch (HttpRequestException e)
            {
                throw new WebException(e.Message, e.InnerException ?? e);
            }
            finally
            {
                _form.Dispose();
            }

            return this;
        }

        public string Response()
        {
            return _response;
        }
    }
}
