/*
 * The speaking-evaluation card of the rooms. It stays hidden until the room shows it, then fades
 * in; it goes again once the room's speaking card is no longer shown. It takes no clicks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Control
{
    public class SpeakingCard : UserControl
    {
        public SpeakingCard()
        {
            Visibility = Visibility.Collapsed;
            IsHitTestVisible = false;
        }

        public bool IsSpeakingCardHidden => Visibility != Visibility.Visible;

        public void ShowSpeakingCardAnimation()
        {
            Visibility = Visibility.Visible;
            BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(300)));
        }

        public void HideWhenNotShowed(SpeakingSubViewModel speaking)
        {
            speaking.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(speaking.SpeakingShowed) && !speaking.SpeakingShowed)
                {
                    UIHelper.RunInUIThread(() => Visibility = Visibility.Collapsed);
                }
            };
        }
    }
}
