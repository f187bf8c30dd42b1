/*
 * The speaking-evaluation card of the rooms. It stays hidden until the room shows it, then fades
 * in.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Tutor.Student.MVVM.Control
{
    public class SpeakingCard : UserControl
    {
        public SpeakingCard()
        {
            Visibility = Visibility.Collapsed;
        }

        public bool IsSpeakingCardHidden => Visibility != Visibility.Visible;

        public void ShowSpeakingCardAnimation()
        {
            Visibility = Visibility.Visible;
            BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(300)));
        }
    }
}
