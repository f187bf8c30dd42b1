// Stand-in for the outside library SmartThreadPool (Amib.Threading): only the members this project calls.
namespace Amib.Threading
{
    /// <summary>
    /// The work itself runs on the .NET thread pool; the pool only hands out work-item groups.
    /// </summary>
    public class SmartThreadPool
    {
        public IWorkItemsGroup CreateWorkItemsGroup(int concurrency)
        {
            return new WorkItemsGroup(concurrency);
        }
    }
}
