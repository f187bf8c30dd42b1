/*
 * Maps a rating text to one of four shared, frozen brushes used as a font color, with unknown text
 * getting the default brush.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Control
{
    public class CommentRateToFontColorConverter : OneWayValueConverterBase
    {
        private const string GoodComment = "好评";
        private const string MidComment = "中评";
        private const string InferiorComment = "差评";

        private static readonly SolidColorBrush DefaultColor = new SolidColorBrush(Color.FromRgb(102, 102, 102));
        private static readonly SolidColorBrush GoodRateColor = new SolidColorBrush(Color.FromRgb(255, 91, 36));
        private static readonly SolidColorBrush MidRateColor = new SolidColorBrush(Color.FromRgb(255, 170 ,16));
        private static readonly SolidColorBrush InferiorRateColor = new SolidColorBrush(Color.FromRgb(128, 128, 128));

        /// <summary>
        /// Freezing makes the static brushes immutable, so every element and thread using the
        /// converter can share one instance without change tracking.
        /// </summary>
        static CommentRateToFontColorConverter()
        {
            DefaultColor.Freeze();
            GoodRateColor.Freeze();
            MidRateColor.Freeze();
            InferiorRateColor.Freeze();
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value throws on this cast, while a null string matches no case and
            // yields DefaultColor.
            string commentRateString = (string) value;
            switch (commentRateString)
            {
                case GoodComment:
                    return GoodRateColor;

                case MidComment:
                    return MidRateColor;

                case InferiorComment:
                    return InferiorRateColor;

                // DefaultColor (RGB 102,102,102) is a darker gray than the 128,128,128 returned
                // for InferiorComment.
                default:
                    return DefaultColor;
            }
        }
    }
}
