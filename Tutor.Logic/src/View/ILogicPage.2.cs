/*
 * Page contract adding focus-loss handling and point hit testing to ICleanupable.
 */
using System.Windows;
using Tutor.Foundation.Interface;

namespace Tutor.Logic.View
{
    public interface ILogicPage : ICleanupable
    {
        bool OnPageKillFocus();

        bool HitTest(Point pt);
    }
}
