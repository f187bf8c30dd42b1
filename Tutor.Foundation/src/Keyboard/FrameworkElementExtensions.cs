/*
 * Scrolls an element to the top of its enclosing ScrollViewer and does nothing when it has no
 * ScrollViewer ancestor.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Tutor.Foundation.Keyboard
{
    public static class FrameworkElementExtensions
    {
        public static void BringIntoTopOfView(this FrameworkElement frameworkElement)
        {
            if(frameworkElement == null)
            {
                throw new ArgumentNullException("frameworkElement");
            }

            var parent = frameworkElement.FindParent<ScrollViewer>();

            if(parent != null)
            {
                // Jumping to the bottom first makes BringIntoView scroll upward, and its minimal
                // scroll leaves the element at the top edge.
                parent.ScrollToBottom();
                frameworkElement.BringIntoView();
            }
        }
    }
}
