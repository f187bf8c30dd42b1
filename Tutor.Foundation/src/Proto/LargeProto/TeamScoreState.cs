/*
 * Team score switch. Close is 0, so it is the default; Open is 100.
 */
namespace Tutor.Foundation.Proto.LargeProto
{
    /// <summary>
    /// 小组积分状态
    /// </summary>
    public enum TeamScoreState
    {
        Close = 0,
        Open = 100,
    }
}
