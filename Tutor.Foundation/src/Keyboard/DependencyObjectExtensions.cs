/*
 * Finds the nearest ancestor of a given type by walking up the WPF visual tree.
 */
using System;
using System.Windows;
using System.Windows.Media;


namespace Tutor.Foundation.Keyboard
{
    public static class DependencyObjectExtensions
    {
        public static T FindParent<T>(this DependencyObject dependencyObject)
            where T : DependencyObject
        {
            if(dependencyObject == null)
            {
                throw new ArgumentNullException("dependencyObject");
            }

            // The search starts at the parent, so the element itself is never returned even when
            // it is of type T; reaching the root returns null.
            while(dependencyObject != null)
            {
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
                
                if(dependencyObject == null)
                {
                    return default(T);
                }
                else if(dependencyObject is T)
                {
                    return dependencyObject as T;
                }
            }

            return default(T);
        }
    }
}
