/*
 * Carries one canvas input event to hit-testing code.
 */
using System.Windows.Input;

namespace Tutor.UI.Canvas
{
    public class TutorInkCanvasHitTestMessage
    {
        public InputEventArgs Args { get; set; }
    }
}
