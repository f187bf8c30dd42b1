// Stand-in for Xceed.Wpf.Toolkit (outside code no registry serves): only the members this project calls.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit.Core.Utilities
{
    public static class VisualTreeHelperEx
    {
        /// <summary>
        /// Starts from the parent, so the element never matches itself, unlike the toolkit, which
        /// returns an element that is already a T.
        /// </summary>
        public static T FindAncestorByType<T>(DependencyObject element) where T : DependencyObject
        {
            var parent = GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = GetParent(parent);
            }
            return (T)parent;
        }

        public static T FindDescendantByType<T>(DependencyObject element) where T : DependencyObject
        {
            var queue = new Queue<DependencyObject>();
            if (element != null)
            {
                queue.Enqueue(element);
            }
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                if (current is T found && current != element)
                {
                    return found;
                }
                if (!(current is Visual))
                {
                    continue;
                }
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++)
                {
                    queue.Enqueue(VisualTreeHelper.GetChild(current, i));
                }
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element == null)
            {
                return null;
            }
            if (element is Visual)
            {
                return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            }
            return LogicalTreeHelper.GetParent(element);
        }
    }
}
