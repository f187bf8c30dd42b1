/*
 * Picks the pack URI for a rating radio button's icon from the rating text and a selected flag,
 * giving each of three ratings a normal and a selected image.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.Control
{
    public class CommentRadioButtonImageConverter : OneWayValueConverterBase
    {
        /// <summary>
        /// The URIs point into this assembly's Resource/Image folder and are returned as plain
        /// strings, not image objects.
        /// </summary>
        private static readonly string GoodCommentNormalImage =
            "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/comment.good.normal.png";
        private static readonly string GoodCommentSelectedImage =
            "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/comment.good.selected.png";
        private static readonly string MidCommentNormalImage =
            "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/comment.mid.normal.png";
        private static readonly string MidCommentSelectedImage =
            "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/comment.mid.selected.png";
        private static readonly string BadCommentNormalImage =
            "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/comment.bad.normal.png";
        private static readonly string BadCommentSelectedImage =
            "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/comment.bad.selected.png";

        /// <summary>
        /// Only these two texts are matched; every other rating text falls through to the
        /// bad-rating images.
        /// </summary>
        private static readonly string GoodComment = "好评";
        private static readonly string MidComment = "中评";

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The casts need a non-null string value and a boxed bool parameter; a null value or a
            // non-bool parameter throws before any URI is chosen.
            string commentRate = (string)value;
            bool isSelected = (bool) parameter;
            if (isSelected)
            {
                if (commentRate.Equals(GoodComment))
                {
                    return GoodCommentSelectedImage;
                }

                if (commentRate.Equals(MidComment))
                {
                    return MidCommentSelectedImage;
                }

                // Any text other than GoodComment or MidComment lands here, not only the text for
                // a bad rating.
                return BadCommentSelectedImage;
            }

            if (commentRate.Equals(GoodComment))
            {
                return GoodCommentNormalImage;
            }

            if (commentRate.Equals(MidComment))
            {
                return MidCommentNormalImage;
            }

            return BadCommentNormalImage;
        }
    }
}
