using System;

namespace Tutor.Logic.Unit
{
    /// <summary>
    /// Units are used in order: Enter first, then any number of Update calls, then Leave.
    /// </summary>
    interface ILogicUnit
    {
        /// <summary>
        /// 单元调用时所处上下文.
        /// </summary>
        object Context { get; set; }

        /// <summary>
        /// 单元开始工作，分配资源。
        /// </summary>
        /// <param name="args"></param>
        /// <param name="extra"></param>
        void Enter(Object args, Object extra);

        /// <summary>
        /// 单元工作时状态更新
        /// </summary>
        /// <param name="args"></param>
        void Update(object args);

        /// <summary>
        /// 单元结束工作，释放资源
        /// </summary>
        /// <param name="args"></param>
        void Leave(Object args);
    }
}
