/*
 * Gives the display height for an image from its pixel width, pixel height and the available
 * width, scaling down only when the image is wider than that space.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Util;
using Tutor.UI.Control;

namespace Tutor.UI.Control
{
    public class ImageCellHeightConverter : OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns 0 while any bound input is unset or null. The inputs are [0] image width
            // (int), [1] image height (int) and [2] available width (double).
            if (values.Any(v => v == DependencyProperty.UnsetValue || v == null))
            {
                return 0d;
            }
            var imageWidth = (int)values[0];
            var imageHeight = (int)values[1];
            var width = (double)values[2];
            // Example: 800x600 image, width 400 gives 400*600/800 = 300; a 300x200 image at width
            // 400 keeps height 200.
            return imageWidth < width ? 1 * imageHeight : 1 * width * imageHeight / imageWidth;
        }
    }
}
