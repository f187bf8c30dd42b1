/*
 * Code-behind for a failure toast that exposes its message as the ToastText dependency property,
 * so XAML can bind the shown text.
 */
using System.Windows;
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    public partial class MarkFailureToastControl
    {
        /// <summary>
        /// Defaults to an empty string, so the toast shows no text until one is set.
        /// </summary>
        public static readonly DependencyProperty ToastTextProperty =
       DependencyProperty.Register("ToastText", typeof(string), typeof(MarkFailureToastControl), new UIPropertyMetadata(string.Empty));

        public string ToastText
        {
            get { return (string)GetValue(ToastTextProperty); }
            set { SetValue(ToastTextProperty, value); }
        }

        public MarkFailureToastControl()
        {
            InitializeComponent();
        }
    }
}
