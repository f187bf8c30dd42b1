/*
 * A one-way WPF converter that maps a RewardType to its background BitmapImage, using the pack URI
 * for the Grade or Submit image.
 */
namespace Tutor.Student.MVVM.Control
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;

    using Tutor.Foundation.Convert;
    using Tutor.Foundation.Json;

    [ValueConversion(typeof(RewardType), typeof(BitmapImage))]
    public class RewardBackgroundImageConverter : OneWayValueConverterBase
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null for a missing or unset value, before the cast below can fail on it.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return null;
            }

            // An unboxing cast: a value that is not a boxed RewardType throws
            // InvalidCastException.
            var reward = (RewardType)value;

            string path = string.Empty;
            switch (reward)
            {
                case RewardType.Grade:
                    path = "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/Coin/grade.background.png";
                    break;
                case RewardType.Submit:
                    path = "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/Coin/submit.background.png";
                    break;
            }

            // RewardType values other than Grade and Submit return UnsetValue, so WPF uses the
            // binding's FallbackValue or the property's default.
            if (string.IsNullOrEmpty(path))
            {
                return DependencyProperty.UnsetValue;
            }

            // A new BitmapImage is created on every conversion.
            return new BitmapImage(new Uri(path, UriKind.Absolute));
        }
    }
}
