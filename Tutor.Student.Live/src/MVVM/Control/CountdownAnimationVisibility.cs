/*
 * Shows the countdown animation only when the countdown has finished, the sender camera is
 * unavailable, the view is loaded and the video countdown is not showing. It is the mirror of
 * LoadingAnimationVisibility.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Tutor.Student.MVVM.Control
{
    public class CountdownAnimationVisibility : Tutor.Foundation.Convert.OneWayMultiValueConverterBase
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-bool value such as DependencyProperty.UnsetValue fails the cast and falls
            // through to Hidden.
            try
            {
                var countdownFinished = (bool) values[0];
                var senderCameraAvailable = (bool) values[1];
                var isLoaded = (bool) values[2];
                var showVideoCountdown = (bool) values[3];

                // Example: finished true, camera false, loaded true, countdown false gives
                // Visible; any other mix gives Hidden.
                if (countdownFinished && !senderCameraAvailable)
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
