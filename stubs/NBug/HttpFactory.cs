// Stand-in for NBug (outside code no registry serves): only the members this project calls.
namespace NBug.Core.Submission.Web
{
    public class HttpFactory
    {
        public IProtocol FromConnectionString(string connectionString)
        {
            return new Http(connectionString);
        }
    }
}
