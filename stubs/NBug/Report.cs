// Stand-in for NBug (outside code no registry serves): only the members this project calls.
namespace NBug.Core.Reporting.Info
{
    public class Report
    {
    }
}
