/*
 * A pager with first, previous, next and last buttons and a text box holding the current page out
 * of a total. Button clicks and a committed page number call Action delegates set by the caller,
 * then disable every button; the caller calls SetButtonEnable once the new page is ready. The text
 * box accepts only digits, with input method, context menu and clipboard commands blocked. Typed
 * numbers are committed on Enter or focus loss and fall back to the last accepted index when
 * empty, out of range or unparsable.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Tutor.Foundation.Util;

namespace Tutor.UI.Control
{
    public partial class PagingControl : UserControl
    {
        public PagingControl()
        {
            InitializeComponent();
            // With the input method off, typing arrives as plain text input that
            // OnNumberPreviewTextInput can filter.
            InputMethod.SetIsInputMethodEnabled(CurrentPageTextBox, false);
            // Removing the context menu and cancelling copy, cut and paste closes other routes by
            // which non-digit text could reach the box.
            CurrentPageTextBox.ContextMenu = null;
            CurrentPageTextBox.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(TextBoxPreviewExecuted));
        }

        public static readonly DependencyProperty TotalPageCountProperty = DependencyProperty.Register("TotalPageCount", typeof(int), typeof(PagingControl), new FrameworkPropertyMetadata(1));
        public int TotalPageCount
        {
            get
            {
                return (int)GetValue(TotalPageCountProperty);
            }

            // The page label is updated only through this wrapper; bindings write through SetValue
            // and do not refresh TotalPageTextBlock.
            set
            {
                SetValue(TotalPageCountProperty, value);
                TotalPageTextBlock.Text = $"/{value}页";
            }
        }

        public static readonly DependencyProperty CurrentPageIndexProperty = DependencyProperty.Register("CurrentPageIndex", typeof(int), typeof(PagingControl), new FrameworkPropertyMetadata(1));
        public int CurrentPageIndex
        {
            get
            {
                return (int)GetValue(CurrentPageIndexProperty);
            }

            // Out-of-range values are silently ignored. For example, with TotalPageCount 5,
            // setting 6 or 0 leaves the index, the text box and _prePageIndex unchanged.
            set
            {
                if (value < 1 || value > TotalPageCount)
                {
                    return;
                }

                SetValue(CurrentPageIndexProperty, value);
                // Kept in step with every accepted value so that a rejected entry later reverts to
                // the last good page.
                _prePageIndex = value;
                CurrentPageTextBox.Text = value.ToString();
            }
        }

        public Action<object, RoutedEventArgs> ClickFirstPage { get; set; }
        public Action<object, RoutedEventArgs> ClickPrevPage { get; set; }
        public Action<object, RoutedEventArgs> ClickNextPage { get; set; }
        public Action<object, RoutedEventArgs> ClickLastPage { get; set; }
        public Action<object, RoutedEventArgs> EnterKeyDown { get; set; }

        private void TextBoxPreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut ||
                e.Command == ApplicationCommands.Paste)
            {
                // Marking the command handled cancels it before the text box runs it.
                e.Handled = true;
            }
        }

        #region EventHandler

        private void OnFirstPage(object o, RoutedEventArgs e)
        {
            ClickFirstPage?.Invoke(o, e);
            // Buttons stay disabled until the caller calls SetButtonEnable, which stops repeated
            // clicks while a page loads.
            SetButtonDisable();
        }

        private void OnPrevPage(object o, RoutedEventArgs e)
        {
            ClickPrevPage?.Invoke(o, e);
            SetButtonDisable();
        }

        private void OnNextPage(object o, RoutedEventArgs e)
        {
            ClickNextPage?.Invoke(o, e);
            SetButtonDisable();
        }

        private void OnLastPage(object o, RoutedEventArgs e)
        {
            ClickLastPage?.Invoke(o, e);
            SetButtonDisable();
        }

        private void OnCurrentPageTextBoxKeyDown(object o, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                SafelySetCurrentPageIndex(o, e);
                Keyboard.ClearFocus();
            }
        }

        private void OnNumberPreviewTextInput(object o, TextCompositionEventArgs e)
        {
            var regex = new Regex(@"^[0-9]+$");
            // Checks each piece of typed text: "7" passes and "a" is rejected. Deleting is not
            // text input, so the box can still end up empty.
            e.Handled = !regex.IsMatch(e.Text);
        }

        private void OnKeyboardLostFocus(object o, RoutedEventArgs e)
        {
            SafelySetCurrentPageIndex(o, e);
        }

        /// <summary>
        /// Snapshots the index on focus so an invalid edit can revert to it.
        /// </summary>
        private void OnGotFocus(object o, RoutedEventArgs e)
        {
            _prePageIndex = CurrentPageIndex;
        }
        #endregion

        #region Func

        /// <summary>
        /// The last accepted page index, used as the fallback when typed input is rejected.
        /// </summary>
        private int _prePageIndex;

        public void SetButtonDisable()
        {
            FirstPageButton.IsEnabled = false;
            PrevPageButton.IsEnabled = false;
            NextPageButton.IsEnabled = false;
            LastPageButton.IsEnabled = false;
        }

        /// <summary>
        /// Example: on page 1 of 1 all four buttons are disabled; on page 3 of 5 all are enabled.
        /// </summary>
        public void SetButtonEnable()
        {
            FirstPageButton.IsEnabled = CurrentPageIndex != 1;
            PrevPageButton.IsEnabled = CurrentPageIndex != 1;
            NextPageButton.IsEnabled = CurrentPageIndex != TotalPageCount;
            LastPageButton.IsEnabled = CurrentPageIndex != TotalPageCount;
        }

        /// <summary>
        /// Example with TotalPageCount 10: "3" sets page 3, invokes EnterKeyDown and disables the
        /// buttons; "12" reverts to _prePageIndex; a digit string too large for int makes int.Parse
        /// throw, which is logged and reverted. EnterKeyDown fires even when the typed page equals
        /// the current one.
        /// </summary>
        private void SafelySetCurrentPageIndex(object o, RoutedEventArgs e)
        {
            try
            {
                if (CurrentPageTextBox.Text.Length < 1)
                {
                    CurrentPageIndex = _prePageIndex;
                    return;
                }

                var temp = int.Parse(CurrentPageTextBox.Text);
                if (temp >= 1 && temp <= TotalPageCount)
                {
                    CurrentPageIndex = temp;
                    EnterKeyDown?.Invoke(o, e);
                    SetButtonDisable();
                }
                else
                {
                    CurrentPageIndex = _prePageIndex;
                }
            }
            catch (Exception ex)
            {
                Logger.CommonLogger.Error(ex);
                CurrentPageIndex = _prePageIndex;
            }
        }
        #endregion
    }
}
