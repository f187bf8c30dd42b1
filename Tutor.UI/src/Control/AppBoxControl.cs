/* The area of a room page that hosts the app box web views, and the retry button of an app that failed to load. */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Tutor.UI.Control
{
    public class AppBoxControl : Grid
    {
        private Button _retryButton;

        public event Action OnRetryButonCLick;

        /// <summary>
        /// The button stays until the area is emptied (Children.Clear) or an app is shown in it.
        /// </summary>
        public void ShowRetryButton()
        {
            if (_retryButton == null)
            {
                _retryButton = new Button { Content = "点击重试", HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
                _retryButton.Click += (sender, e) => OnRetryButonCLick?.Invoke();
            }
            if (!Children.Contains(_retryButton))
            {
                Children.Add(_retryButton);
            }
        }
    }
}
