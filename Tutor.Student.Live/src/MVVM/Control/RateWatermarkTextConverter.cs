/*
 * Chooses the watermark text for the comment box from the rating: one prompt for good, a shared
 * improvement prompt for medium and inferior, and a default otherwise.
 */
using System;
using System.Globalization;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;

namespace Tutor.Student.MVVM.Control
{
    public class RateWatermarkTextConverter : OneWayValueConverterBase
    {
        private const string DefaultText = " 其他想说的~";
        private const string GoodCommentText = " 谢谢猿宝的肯定，快夸夸你的老师和课程吧~";
        private const string MidAndBadCommentText = " 说说老师或者课程哪里需要改进吧~";

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast needs a CommentRate value; null or another type throws.
            CommentRate commentRate = (CommentRate) value;
            switch (commentRate)
            {
                case CommentRate.Inferior:
                case CommentRate.Medium:
                    return MidAndBadCommentText;

                case CommentRate.Good:
                    return GoodCommentText;

                case CommentRate.Undefined:
                    return DefaultText;

                // Values outside the enum's named members also get DefaultText.
                default:
                    return DefaultText;
            }
        }
    }
}
