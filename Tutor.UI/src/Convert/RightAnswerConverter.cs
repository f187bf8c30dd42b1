/*
 * Three converters for quiz results: two map a boolean-like value to a right-answer or
 * wrong-answer brush, and one maps a rank number to a badge image URI. Brushes and URIs are built
 * once in static constructors and shared by all bindings. Parse errors are logged as warnings
 * through the common logger and are not rethrown.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Logger = Tutor.Foundation.Util.Logger;

namespace Tutor.UI.Convert
{
    /// <summary>
    ///     正确 错误的答题 颜色描述
    /// </summary>
    public class RightAnswerConverter : IValueConverter
    {
        private static readonly SolidColorBrush RightAnswerBrush;
        private static readonly SolidColorBrush WrongAnswerBrush;

        static RightAnswerConverter()
        {
                // The right brush uses 74,186,18 here and 120,192,26 in the ratio converter; the
                // wrong brush is the same in both.
                RightAnswerBrush = new SolidColorBrush(Color.FromRgb(74, 186, 18));
                WrongAnswerBrush = new SolidColorBrush(Color.FromRgb(237, 87, 20));
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var right = false;
            try
            {
                // Null returns the boolean false itself. Text other than True or False makes
                // bool.Parse throw, which is logged and ends in a null result.
                if (value == null)
                {
                    return right;
                }

                right = bool.Parse(value.ToString());

                // bool.Parse ignores case and surrounding spaces, so "true" and " True " both pick
                // the right-answer brush.
                return right ? RightAnswerBrush : WrongAnswerBrush;
            }
            catch (Exception exception)
            {
                // Formatter4 receives the converter name, message, stack trace and inner message.
                // The null-conditional operator stops a missing inner exception from throwing.
                Logger.CommonLogger.Warn(Logger.Formatter4, "RightAnswerConverter", exception.Message,
                    exception.StackTrace, exception.InnerException?.Message);
            }

            return null;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    ///     正确答题的比例 颜色描述（正确答案是深绿色，错误答案是红色）
    /// </summary>
    public class RightAnswerRatioConverter : IValueConverter
    {
        private static readonly SolidColorBrush RightAnswerBrush;
        private static readonly SolidColorBrush WrongAnswerBrush;

        static RightAnswerRatioConverter()
        {
            RightAnswerBrush = new SolidColorBrush(Color.FromRgb(120, 192, 26));
            WrongAnswerBrush = new SolidColorBrush(Color.FromRgb(237, 87, 20));
        }

        /// <summary>
        /// Same flow as RightAnswerConverter: null returns false, true and false pick the two
        /// brushes, and parse errors are logged and give null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var right = false;
            try
            {
                if (value == null)
                {
                    return right;
                }

                right = bool.Parse(value.ToString());

                return right ? RightAnswerBrush : WrongAnswerBrush;
            }
            catch (Exception exception)
            {
                Logger.CommonLogger.Warn(Logger.Formatter4, "RightAnswerRatioConverter", exception.Message,
                    exception.StackTrace, exception.InnerException?.Message);
            }

            return null;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    ///     答题排行榜
    /// </summary>
    public class RightAnswerRankConverter : IValueConverter
    {
        private static readonly string No1;
        private static readonly string No2;
        private static readonly string No3;
        private static readonly string No4;

        static RightAnswerRankConverter()
        {
            No1 = "pack://application:,,,/Tutor.UI;component/Image/rank.no1.png";
            No2 = "pack://application:,,,/Tutor.UI;component/Image/rank.no2.png";
            No3 = "pack://application:,,,/Tutor.UI;component/Image/rank.no3.png";
            No4 = "pack://application:,,,/Tutor.UI;component/Image/rank.no4.png";
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var rank = 4;
            try
            {
                // A null value returns the integer 4 itself.
                if (value == null)
                {
                    return rank;
                }

                rank = int.Parse(value.ToString());

                // Ranks 1 to 3 get their own badge. Every other integer, including 0, negatives
                // and anything above 3, gets the fourth badge; for example, 7 returns No4.
                switch (rank)
                {
                    case 1:
                        return No1;
                    case 2:
                        return No2;
                    case 3:
                        return No3;
                    default:
                        return No4;
                }
            }
            catch (Exception exception)
            {
                Logger.CommonLogger.Warn(Logger.Formatter4, "RightAnswerRankConverter", exception.Message,
                    exception.StackTrace, exception.InnerException?.Message);
            }

            // Reached only after a logged parse failure, such as non-numeric text or a value
            // beyond the int range. That case also gets the fourth badge.
            return No4;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
