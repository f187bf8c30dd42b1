/*
 * A CheckBox that carries image settings for its template: an image width and height, both 12 by
 * default, plus three image paths for the normal, hover and checked states. The class only stores
 * these values; how they are drawn is decided by the default style keyed to this type. The paths
 * are plain strings that default to empty, and their meaning is left to the style that reads them.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Tutor.UI.Control
{
    public class ImageCheckbox : CheckBox
    {
        /// <summary>
        /// Overriding DefaultStyleKey makes WPF look up a default style keyed by ImageCheckbox
        /// instead of the CheckBox one, so the template that uses the image properties is applied.
        /// </summary>
        static ImageCheckbox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageCheckbox), new FrameworkPropertyMetadata(typeof(ImageCheckbox)));
        }
        /// <summary>
        /// AffectsRender invalidates rendering whenever the width changes, so the template redraws
        /// at the new size.
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty =DependencyProperty.Register("ImageWidth", typeof(double), typeof(ImageCheckbox), new FrameworkPropertyMetadata((double)12, FrameworkPropertyMetadataOptions.AffectsRender));
        public double ImageWidth
        {
            get { return (double)(GetValue(ImageWidthProperty)); }
            set { SetValue(ImageWidthProperty, value); }
        }

        /// <summary>
        /// Same default and render behaviour as ImageWidth.
        /// </summary>
        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register("ImageHeight", typeof(double), typeof(ImageCheckbox), new FrameworkPropertyMetadata((double)12, FrameworkPropertyMetadataOptions.AffectsRender));
        public double ImageHeight
        {
            get { return (double)(GetValue(ImageHeightProperty)); }
            set { SetValue(ImageHeightProperty, value); }
        }

        /// <summary>
        /// Holds the path shown in the unchecked, non-hovered state; an empty string is the
        /// default.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(string), typeof(ImageCheckbox), new FrameworkPropertyMetadata(String.Empty));
        public string NormalImage
        {
            get { return (string)(GetValue(NormalImageProperty)); }
            set { SetValue(NormalImageProperty, value); }
        }

        /// <summary>
        /// Path for the hover state; this class does no hover detection, so any switching happens
        /// in the style.
        /// </summary>
        public static readonly DependencyProperty HoverImageProperty = DependencyProperty.Register("HoverImage", typeof(string), typeof(ImageCheckbox), new FrameworkPropertyMetadata(String.Empty));
        public string HoverImage
        {
            get { return (string)(GetValue(HoverImageProperty)); }
            set { SetValue(HoverImageProperty, value); }
        }

        /// <summary>
        /// Path for the checked state, picked by the style according to IsChecked.
        /// </summary>
        public static readonly DependencyProperty CheckedImageProperty = DependencyProperty.Register("CheckedImage", typeof(string), typeof(ImageCheckbox), new FrameworkPropertyMetadata(String.Empty));
        public string CheckedImage
        {
            get { return (string)(GetValue(CheckedImageProperty)); }
            set { SetValue(CheckedImageProperty, value); }
        }
    }
}
