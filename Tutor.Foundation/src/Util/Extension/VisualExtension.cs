/*
 * Helpers over the WPF visual tree find the hosting window, the first child, typed descendants and
 * the nearest typed ancestor, check whether an element overlaps its parent's area, and render a
 * visual to a JPEG stream. Both save methods follow one path: size a RenderTargetBitmap with
 * DpiUtils, draw the target through a VisualBrush into a DrawingVisual, render that, and encode a
 * single frame.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;

namespace Tutor.Foundation.Util.Extension
{
	public static class VisualExtension
	{
		public static Window GetContainerWindow(this DependencyObject dp)
		{
			if (dp == null) return null;

			return Window.GetWindow(dp);
		}

		/// <summary>
		/// Returns only the child at index 0, or null when the object is null or has no visual
		/// children.
		/// </summary>
		public static DependencyObject FirstVisualChild(this DependencyObject visual)
		{
			if (visual == null) return null;

			if (VisualTreeHelper.GetChildrenCount(visual) == 0) 
                return null;
			return VisualTreeHelper.GetChild(visual, 0);
		}

        /// <summary>
        /// Compares the element's render bounds, transformed into its direct visual parent's
        /// coordinates, with the parent's actual size. Higher ancestors are not considered, and a
        /// parent that is missing or is not a FrameworkElement raises ArgumentNullException.
        /// </summary>
        public static bool IsVisibleToUser(this UIElement element)
        {
            if (!element.IsVisible) return false;

            FrameworkElement container = VisualTreeHelper.GetParent(element) as FrameworkElement;

            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            Rect bounds = element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.RenderSize.Width, element.RenderSize.Height));
            Rect rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);
            return rect.IntersectsWith(bounds);
        }

        public static void SaveJpegBitmapToStream(this Visual target, Stream stream)
        {
            // Descendant bounds cover everything the visual and its children draw, including
            // content outside its own render size.
            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            RenderTargetBitmap renderTarget = new RenderTargetBitmap((int)DpiUtils.GetScaledWidth(bounds.Width), (int)DpiUtils.GetScaledHeight(bounds.Height), DpiUtils.DpiX, DpiUtils.DpiY, PixelFormats.Pbgra32);

            DrawingVisual visual = new DrawingVisual();
            // Drawing through a VisualBrush into a rectangle at the origin maps the target's
            // content to the bitmap's top-left corner, whatever offset its bounds have.
            using (DrawingContext context = visual.RenderOpen())
            {
                VisualBrush brush = new VisualBrush(target);
                context.DrawRectangle(brush, null, new Rect(new Point(), bounds.Size));
            }

            renderTarget.Render(visual);

            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(renderTarget));
            encoder.Save(stream);
        }

        public static void SaveResizedJpegBitmapToStream(this UIElement target, int width, int height, Stream stream)
        {
            Size actualRenderSize = target.RenderSize;
            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);

            Size tmpRenderSize = new Size(width, height);

            // A request larger than the render size in either direction falls back to the render
            // size, truncated to whole units, and draws at the descendant bounds size. For an
            // 800×600 element, a 1000×300 request becomes 800×600.
            if (width > actualRenderSize.Width || height > actualRenderSize.Height)
            {
                width = (int)(actualRenderSize.Width);
                height = (int)(actualRenderSize.Height);

                tmpRenderSize = bounds.Size;
            }

            RenderTargetBitmap renderTarget = new RenderTargetBitmap((int)DpiUtils.GetScaledWidth(width), (int)DpiUtils.GetScaledHeight(height), DpiUtils.DpiX, DpiUtils.DpiY, PixelFormats.Pbgra32);

            DrawingVisual visual = new DrawingVisual();

            // Grows the drawn rectangle by one unit each way, so a 400×300 request is drawn as
            // 401×301 while the bitmap is sized from 400×300.
            tmpRenderSize = new Size(tmpRenderSize.Width + 1, tmpRenderSize.Height + 1);

            using (DrawingContext context = visual.RenderOpen())
            {
                VisualBrush brush = new VisualBrush(target);
                context.DrawRectangle(brush, null, new Rect(new Point(), tmpRenderSize));
            }

            renderTarget.Render(visual);

            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(renderTarget));
            encoder.Save(stream);
        }

		/// <summary>
		/// Finds all dependency objects in the specified visual tree where the
		/// dependency object is of the specified type.
		/// </summary>
		public static IEnumerable<T> FindVisualChildren<T>(
    		this DependencyObject depObj) where T : DependencyObject
		{
			// Walks depth first, yielding a match before its own descendants and still searching
			// below matches. The walk is lazy and runs only as far as the caller enumerates; a
			// null root yields nothing.
			if (depObj != null)
			{
				for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
				{
					DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
					T result = child as T;

					if (result != null)
					{
						yield return result;
					}

					foreach (T childOfChild in VisualExtension.FindVisualChildren<T>(child))
					{
						yield return childOfChild;
					}
				}
			}
		}

		/// <summary>
		/// Searches for a visual parent of the specified type for the provided dependency object.
		/// </summary>
		public static T FindVisualParent<T>(this DependencyObject depObj) 
            where T : DependencyObject
		{
		    if (depObj == null) return null;

            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(depObj);

            //we’ve reached the end of the tree
            if (parentObject == null) return null;

            //check if the parent matches the type we’re looking for
            T parent = parentObject as T;
            
            // The object itself is never returned, only its nearest ancestor of type T, with one
            // recursive call per level.
            return parent ?? FindVisualParent<T>(parentObject);
        }
	}
}
