/*
 * Window that shows the team chat alongside one column per mentor chat, all taken from the large
 * live page view model it receives. Enter and the send button both go through SendChatMessage,
 * which posts to the team chat and clears the box only when something was sent. Filter toggling is
 * applied to the team chat and every mentor chat together, and loading resets those filters and
 * makes each mentor chat visible. Right-click and scroll events from the chat area are handed to a
 * popup mixin, which the window disposes when it closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Tutor.Student.MVVM.Mixin;
using Tutor.Student.MVVM.SubViewModel.ChatSubViewModel;
using Tutor.Student.MVVM.ViewModel;

namespace Tutor.Student.MVVM.Control
{
    public partial class ChatAreaWindow
    {
        private LargeLivePageViewModelBase Context { get; set; }

        private ChatAreaPopupMixin ChatAreaPopupMixin { get; set; }

        public ChatAreaWindow(LargeLivePageViewModelBase largeLivePageViewModel)
        {
            DataContext = Context = largeLivePageViewModel;
            // Sizes the window to 230 per mentor chat plus 30, e.g. 3 chats give 720; with fewer
            // than 2 chats the 490 minimum takes over.
            Width = (Context.MentorChat.MentorChatVms.Count * 230) + 30;
            MinWidth = 490;

            InitializeComponent();

            // Created after InitializeComponent so that the XAML resources passed in are already
            // loaded.
            ChatAreaPopupMixin = new ChatAreaPopupMixin(largeLivePageViewModel, Resources);

            ChatMessageTextBox.MaxLength = 400;
        }

        private void HideButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void TopBar_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void ChatMessageTextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter is marked handled even when nothing is sent, so it never reaches the TextBox
            // as input.
            if (e.Key == Key.Enter)
            {
                var message = ChatMessageTextBox.Text;
                if (SendChatMessage(message, Context.MentorChat.MentorTeamsChat))
                {
                    ChatMessageTextBox.Text = string.Empty;
                }

                e.Handled = true;
            }
        }

        private void SendAllMessage_OnClick(object sender, RoutedEventArgs e)
        {
            var message = ChatMessageTextBox.Text;
            if (SendChatMessage(message, Context.MentorChat.MentorTeamsChat))
            {
                ChatMessageTextBox.Text = string.Empty;
            }
        }

        /// <summary>
        /// Trims first, so whitespace-only text counts as empty: nothing is sent, the send timer is
        /// not refreshed and the caller leaves the text box as it is.
        /// </summary>
        private bool SendChatMessage(string message, ChatSubViewModelBase liveAssist)
        {
            message = message.Trim();
            if (string.IsNullOrEmpty(message))
            {
                return false;
            }

            liveAssist.SendChatMessage(message);
            liveAssist.RefreshSendTimer();
            return true;
        }

        /// <summary>
        /// The team chat and every mentor chat are toggled in the same step so their filter states
        /// stay matched.
        /// </summary>
        private void FilterToggleButton_OnClick(object sender, RoutedEventArgs e)
        {
            Context.MentorChat.MentorTeamsChat.ToggleChatFilter();
            foreach (var chatSubViewModel in Context.MentorChat.MentorChatVms)
            {
                chatSubViewModel.ToggleChatFilter();
            }
        }

        /// <summary>
        /// Any state other than Hidden, Collapsed included, switches to Hidden.
        /// </summary>
        private void BanButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (BanList.Visibility == Visibility.Hidden)
            {
                BanList.Visibility = Visibility.Visible;
                return;
            }

            BanList.Visibility = Visibility.Hidden;
        }

        private void ChatAreaControl_OnChatMessageItemRightButtonUp(Grid sender)
        {
            ChatAreaPopupMixin.ChatMessageItemClick(sender);
        }

        private bool ChatAreaControl_OnScrollMessage(ChatSubViewModelBase arg)
        {
            return ChatAreaPopupMixin.OnScrollMessage(arg);
        }

        private void ChatAreaWindow_OnClosed(object sender, System.EventArgs e)
        {
            ChatAreaPopupMixin.Dispose();
        }

        /// <summary>
        /// Each mentor chat is made visible, allowed to add messages again, given a reset filter
        /// and scrolled to its last item.
        /// </summary>
        private void ChatAreaWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            Context.MentorChat.MentorTeamsChat.ResetChatFilter();

            foreach (var chatSubViewModel in Context.MentorChat.MentorChatVms)
            {
                chatSubViewModel.IsVisible = true;
                chatSubViewModel.Messages.CanAddToCollection = true;
                chatSubViewModel.ResetChatFilter();
                chatSubViewModel.ShowLastItemIfNeeded(true);
            }
        }
    }
}
