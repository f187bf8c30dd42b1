/*
 * Carries the input event for an ink canvas hit test.
 */
using System.Windows.Input;

namespace Tutor.UI.Canvas
{
    public class TutorInkCanvasHitTestMessage
    {
        public InputEventArgs Args { get; set; }
    }
}
