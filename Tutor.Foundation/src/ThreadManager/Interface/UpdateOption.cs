/*
 * Option for ITierThreadPool.QueueWorkItem, with values 0 to 2 as noted inline.
 */
namespace Tutor.Foundation.ThreadManager.Interface
{
    public enum UpdateOption
    {
        NoUpdate = 0, //添加任务到 ThreadPool 里，无更新时需要做出合理的选择
        UpdateTier = 1, //只更新优先级
        ReplaceOld = 2, //重置新任务并取消之前的任务
    }
}
