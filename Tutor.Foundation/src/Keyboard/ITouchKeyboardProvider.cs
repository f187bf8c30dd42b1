/*
 * Shows or hides an on-screen touch keyboard and reports the keyboard's rectangle; showing returns
 * a bool.
 */
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Util;

namespace Tutor.Foundation.Keyboard
{
    public interface ITouchKeyboardProvider
    {
        bool ShowTouchKeyboard();

        void HideTouchKeyboard();

        User32Api.Rect GetKeyboardRect();
    }
}
