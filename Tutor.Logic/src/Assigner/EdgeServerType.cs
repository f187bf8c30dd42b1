/*
 * Kind of a stored edge server row (EdgeServerItem.EdgeServerType): 1 for audio, 2 for video, as DbHelper writes them.
 */
namespace Tutor.Logic.Assigner
{
    public enum EdgeServerType
    {
        Audio = 1,
        Video = 2
    }
}
