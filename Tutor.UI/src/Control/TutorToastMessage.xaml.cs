/*
 * Shows a text toast as an overlay inside a WPF panel and removes it again, either when its
 * fade-out storyboard completes or when Hide is called. Show builds the control and makes it its
 * own DataContext, so the XAML can bind to the dependency properties declared here. When the panel
 * is a Grid, Show stretches the toast across every row and column, then appends it to the panel's
 * children. Hide removes every toast child of a panel at once, whether or not it is still fading.
 */
#region 文件引用

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

#endregion

namespace Tutor.UI.Control
{
    public partial class TutorToastMessage
    {
        /// <summary>
        /// Content and styling properties. The metadata defaults apply only when the control is
        /// used outside Show, because Show assigns the content, the opacity and both brushes
        /// itself.
        /// </summary>
        public static readonly DependencyProperty ToastContentProperty = DependencyProperty.Register(nameof(ToastContent), typeof(string), typeof(TutorToastMessage), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ToastOpacityProperty = DependencyProperty.Register(nameof(ToastOpacity), typeof(double), typeof(TutorToastMessage), new PropertyMetadata(0.96));

        public static readonly DependencyProperty ToastWidthProperty = DependencyProperty.Register(nameof(ToastWidth), typeof(double?), typeof(TutorToastMessage), new PropertyMetadata(null));

        public static readonly DependencyProperty ToastBackgroundProperty = DependencyProperty.Register(nameof(ToastBackground), typeof(Brush), typeof(TutorToastMessage), new PropertyMetadata(Brushes.White));

        public static readonly DependencyProperty TextForgroundProperty = DependencyProperty.Register(nameof(TextForground), typeof(Brush), typeof(TutorToastMessage), new PropertyMetadata(Brushes.Black));

        public TutorToastMessage()
        {
            InitializeComponent();
        }

        [System.ComponentModel.Bindable(true)]
        public string ToastContent
        {
            get => (string)GetValue(ToastContentProperty);
            set => SetValue(ToastContentProperty, value);
        }

        [System.ComponentModel.Bindable(true)]
        public double ToastOpacity
        {
            get => (double)GetValue(ToastOpacityProperty);
            set => SetValue(ToastOpacityProperty, value);
        }

        [System.ComponentModel.Bindable(true)]
        public double? ToastWidth
        {
            get => (double?)GetValue(ToastWidthProperty);
            set => SetValue(ToastWidthProperty, value);
        }

        [System.ComponentModel.Bindable(true)]
        public Brush ToastBackground
        {
            get => (Brush)GetValue(ToastBackgroundProperty);
            set => SetValue(ToastBackgroundProperty, value);
        }

        [System.ComponentModel.Bindable(true)]
        public Brush TextForground
        {
            get => (Brush)GetValue(TextForgroundProperty);
            set => SetValue(TextForgroundProperty, value);
        }

        /// <summary>
        /// A null forground or background falls back to white text on black. The opacity parameter
        /// both sets ToastOpacity and becomes the starting value of the fade-out.
        /// </summary>
        public static void Show(Panel container, string content, bool isAutoHide = true, double opacity = 0.85, Brush forground = null, Brush background = null)
        {
            if (container == null)
            {
                throw new ArgumentNullException(@"ToastPlacementTarget is null.");
            }

            var toastMessage = new TutorToastMessage
            {
                ToastContent = content,
                TextForground = forground ?? new SolidColorBrush(Colors.White),
                ToastOpacity = opacity,
                ToastBackground = background ?? new SolidColorBrush(Colors.Black)
            };
            // The layout root also gets its background directly. When background is null, this is
            // a second black brush, separate from the one given to ToastBackground.
            toastMessage.ToastLayoutRoot.Background = background ?? new SolidColorBrush(Colors.Black);
            // Binding the control to itself lets the XAML bindings resolve against the properties
            // above.
            toastMessage.DataContext = toastMessage;


            // This raises the z-index of the container itself within its own parent. The toast's
            // place above its siblings comes from being added last to Children.
            Panel.SetZIndex(container, 10001);

            if (container is Grid)
            {
                var ctrl = (Grid)container;

                // Spanning all defined rows and columns makes the toast cover the whole grid. For
                // example, a grid with 3 rows and 2 columns gives RowSpan 3 and ColumnSpan 2. A
                // grid with no definitions has a single implicit cell, so nothing is set.
                if (ctrl.RowDefinitions.Count > 0)
                {
                    Grid.SetRowSpan(toastMessage, ctrl.RowDefinitions.Count);
                }

                if (ctrl.ColumnDefinitions.Count > 0)
                {
                    Grid.SetColumnSpan(toastMessage, ctrl.ColumnDefinitions.Count);
                }
            }

            container.Children.Add(toastMessage);

            // Without auto-hide, the toast stays until Hide removes it.
            if (isAutoHide)
            {
                // The first key frame of the first animation in the resource storyboard is
                // overwritten, so the fade begins at the caller's opacity (0.85 by default).
                var storyBoard = toastMessage.Resources[@"FadeOutStoryboard"] as Storyboard;
                ((DoubleAnimationUsingKeyFrames)storyBoard.Children[0]).KeyFrames[0].Value = opacity;
                Storyboard.SetTarget(storyBoard, toastMessage);
                // When the fade finishes, the toast takes itself out of the captured container, so
                // each auto-hidden toast is removed without a call to Hide.
                storyBoard.Completed += (sender, args) =>
                {
                    storyBoard = null;
                    container.Children.Remove(toastMessage);
                };
                storyBoard.Begin();
            }
        }

        /// <summary>
        /// Forwards to the general overload, so this toast gets the default white text on a black
        /// background.
        /// </summary>
        public static void Show(Panel container, string content, Tutor.UI.View.ToastMessageId id, bool isAutoHide = true, double opacity = 0.85)
        {
            Show(container, content, isAutoHide, opacity);
        }

        public static void Hide(Panel container)
        {
            // Toasts are collected first and removed afterwards, because removing items from
            // Children while enumerating it would invalidate the enumerator. Non-toast children
            // are left in place.
            var toastMessageSet = new List<TutorToastMessage>();
            foreach (var child in container.Children)
            {
                if (child is TutorToastMessage)
                {
                    toastMessageSet.Add(child as TutorToastMessage);
                }
            }
            foreach (var toastMessage in toastMessageSet)
            {
                toastMessage.Visibility = Visibility.Collapsed;
                container.Children.Remove(toastMessage);
            }
            toastMessageSet.Clear();
        }
    }
}
