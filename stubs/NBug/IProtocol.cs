// Stand-in for NBug (outside code no registry serves): only the members this project calls.
using System.IO;
using NBug.Core.Reporting.Info;
using NBug.Core.Util.Serialization;

namespace NBug.Core.Submission
{
    public interface IProtocol
    {
        bool Send(string fileName, Stream file, Report report, SerializableException exception);
    }
}
