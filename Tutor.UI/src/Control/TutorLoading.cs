/*
 * A busy indicator laid over a panel: Show puts one on top of the panel's children, Hide takes it
 * away again.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Tutor.UI.Control
{
    public static class TutorLoading
    {
        public static void Show(Panel container, TutorLoadingStyle style)
        {
            Hide(container);
            var indicator = new LoadingIndicator();
            if (style == TutorLoadingStyle.White)
            {
                indicator.Foreground = Brushes.White;
            }
            container.Children.Add(indicator);
        }

        /// <summary>
        /// The same indicator, with the text it stands for as its tooltip; the last flag is kept
        /// for the callers' form and changes nothing here.
        /// </summary>
        public static void Show(Panel container, TutorLoadingStyle style, string content, bool withMask = false)
        {
            Show(container, style);
            var indicator = container.Children.OfType<LoadingIndicator>().First();
            indicator.ToolTip = content;
        }

        /// <summary>
        /// The same indicator drawn with a style from the pages' resources.
        /// </summary>
        public static void Show(Panel container, Style style, string content, bool withMask = false)
        {
            Show(container, TutorLoadingStyle.Foreground, content, withMask);
            if (style != null && style.TargetType.IsAssignableFrom(typeof(ProgressBar)))
            {
                container.Children.OfType<LoadingIndicator>().First().Style = style;
            }
        }

        public static void Hide(Panel container)
        {
            var indicator = container?.Children.OfType<LoadingIndicator>().FirstOrDefault();
            if (indicator != null)
            {
                container.Children.Remove(indicator);
            }
        }

        private sealed class LoadingIndicator : ProgressBar
        {
            public LoadingIndicator()
            {
                IsIndeterminate = true;
                Width = 120;
                Height = 8;
                HorizontalAlignment = HorizontalAlignment.Center;
                VerticalAlignment = VerticalAlignment.Center;
            }
        }
    }

    public enum TutorLoadingStyle
    {
        Foreground,
        White,
        // Styles the student pages name; drawn as Foreground.
        Normal,
        PurpleBlue,
        Desc,
        // The room pages' notices (LivePageBase); drawn as Foreground.
        Tutor,
    }
}
