/*
 * Defines a lesson page that can be cleaned up, reacts to losing focus and performs its own hit
 * test. The replay variant also receives key up and key down events.
 */
using Tutor.Foundation.Interface;
using Tutor.Logic.ViewModel;
using System.Windows.Input;

namespace Tutor.Logic.View
{
    public interface ILogicPage : ICleanupable
    {
        bool OnPageKillFocus();

        // 需要外面先判断能否 HitTest
        // 如果 hit 了，再执行 Page 的逻辑判断是否真击中（比如空白透明的区域）
        bool HitTest(System.Windows.Point pt);
    }

    public interface IReplayLogicPage : ILogicPage
    {
        void ReplayKeyUp(object sender, KeyEventArgs e);
        void ReplayKeyDown(object sender, KeyEventArgs e);
    }
}
