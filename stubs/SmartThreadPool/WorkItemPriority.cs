// Stand-in for the outside library SmartThreadPool (Amib.Threading): only the members this project calls.
namespace Amib.Threading
{
    public enum WorkItemPriority
    {
        Lowest,
        BelowNormal,
        Normal
    }
}
