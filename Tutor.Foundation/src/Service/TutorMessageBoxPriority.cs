/*
 * Message box priorities. None is -1, then Low 0, Normal 1, High 2, Highest 3 and Dominate 4, so
 * numeric order matches the listed order.
 */
namespace Tutor.Foundation.Service
{
    public enum TutorMessageBoxPriority
    {
        /// <summary>
        /// 无优先级
        /// </summary>
        None = -1,
        /// <summary>
        /// 低于窗体的导航按钮
        /// </summary>
        Low,
        /// <summary>
        /// 与窗体的导航按钮持平
        /// </summary>
        Normal,

        /// <summary>
        /// 略微高于窗体的导航按钮
        /// </summary>
        High,

        /// <summary>
        /// 高于窗体的导航按钮
        /// </summary>
        Highest,
        /// <summary>
        /// 同一时刻只显示一条且覆盖其它所有messagebox
        /// </summary>
        Dominate,
    }
}
