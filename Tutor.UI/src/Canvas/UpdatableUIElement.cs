/*
 * A UIElement that shows a retained DrawingGroup: Redraw opens the group, lets the callback draw
 * into it, then closes it, and OnRender only draws that group.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Tutor.UI.Canvas {
    public class UpdatableUIElement : UIElement {
        private DrawingGroup BackingStore { get; set; } = new DrawingGroup();

        public UpdatableUIElement() {
        }

        protected override void OnRender(DrawingContext drawingContext) {
            base.OnRender(drawingContext);

            drawingContext.DrawDrawing(BackingStore);
        }

        public void Redraw(Action<DrawingContext> fn) {
            var dc = BackingStore.Open();
            fn(dc);
            dc.Close();
        }
    }
}
