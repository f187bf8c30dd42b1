/*
 * Vote kinds Single and Multi. 0 is Unknown and the default.
 */
namespace Tutor.Foundation.Proto.LargeProto
{
    /// <summary>
    /// 投票类型
    /// </summary>
    public enum BallotType
    {
        Unknown = 0,
        Single = 1,
        Multi = 2,
    }
}
