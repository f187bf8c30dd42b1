// Stand-in for NBug (outside code no registry serves): only the members this project calls.
using System;
using System.IO;
using NBug.Core.Reporting.Info;
using NBug.Core.Util.Exceptions;
using NBug.Core.Util.Serialization;
using NBug.Core.Util.Web;

namespace NBug.Core.Submission.Web
{
    /// <summary>
    /// Posts the report file as multipart form data to the Url given in a connection string such as "Type=Http;Url=https://host/path".
    /// </summary>
    public class Http : IProtocol
    {
        public Http()
        {
        }

        public Http(string connectionString)
        {
            foreach (var part in connectionString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var separator = part.IndexOf('=');
                if (separator > 0 && part.Substring(0, separator).Trim().Equals("Url", StringComparison.OrdinalIgnoreCase))
                    Url = part.Substring(separator + 1).Trim();
            }

            if (string.IsNullOrEmpty(Url))
                throw new NBugConfigurationException("Connection string has no Url: " + connectionString);
        }

        public string Url { get; set; }

        public virtual bool Send(string fileName, Stream file, Report report, SerializableException exception)
        {
            StreamUpload.Create()
                .Add(file, "file", fileName, "application/zip")
                .Upload(Url);
            return true;
        }
    }
}
