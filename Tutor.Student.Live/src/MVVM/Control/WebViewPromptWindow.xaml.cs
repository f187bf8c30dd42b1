/*
 * Prompt dialog that reports back through the WebViewJsObject in its DataContext. OK copies
 * PromptTextBox's text into PromptText, Cancel sets PromptCancelled, and both close the window.
 * Closing it any other way sets neither value.
 */
using System.Windows;
using Tutor.Student.Web;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// WebViewPromptWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WebViewPromptWindow
    {
        private WebViewJsObject Context => DataContext as WebViewJsObject;

        public WebViewPromptWindow()
        {
            InitializeComponent();
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            Context.PromptText = PromptTextBox.Text;
            Close();
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Context.PromptCancelled = true;
            Close();
        }
    }
}
