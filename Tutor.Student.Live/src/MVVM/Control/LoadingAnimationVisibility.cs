/*
 * Shows the loading animation when the countdown is unfinished or the sender camera is available,
 * provided the view is loaded and the video countdown is hidden.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Tutor.Student.MVVM.Control
{
    public class LoadingAnimationVisibility : Tutor.Foundation.Convert.OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-bool value such as DependencyProperty.UnsetValue fails the cast and gives
            // Hidden.
            try
            {
                var countdownFinished = (bool) values[0];
                var senderCameraAvailable = (bool) values[1];
                var isLoaded = (bool) values[2];
                var showVideoCountdown = (bool) values[3];

                // This is the negation of CountdownAnimationVisibility's first test, so with
                // loaded true and countdown false exactly one of the two animations is Visible.
                if (!countdownFinished || senderCameraAvailable)
                {
                    if (isLoaded && !showVideoCountdown)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Hidden;
                }
                return Visibility.Hidden;
            }
            catch (InvalidCastException)
            {
                return Visibility.Hidden;
            }
        }
    }
}
