/*
 * The message list and the input line of one chat (a ChatSubViewModelBase is its DataContext). A
 * right click on a message hands the message's grid to ChatMessageItemRightButtonUp (the ban
 * pop-up); scrolling asks ScrollMessage, which closes that pop-up. Enter or the send button sends
 * the line through the chat, at most one line while its send timer runs. While the chat holds back
 * new lines (HasNewMessageToScroll) a button shows the newest; a poll's tally shows over the list
 * while the poll runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Tutor.Student.MVVM.SubViewModel.ChatSubViewModel;

namespace Tutor.Student.MVVM.Control
{
    public partial class ChatAreaControl
    {
        public ChatAreaControl()
        {
            InitializeComponent();
        }

        public event Action<Grid> ChatMessageItemRightButtonUp;

        public event Func<ChatSubViewModelBase, bool> ScrollMessage;

        public void ClearChatMessageTextBoxFocus()
        {
            if (IsKeyboardFocusWithin)
            {
                Keyboard.ClearFocus();
            }
        }

        private void ChatMessageItem_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            ChatMessageItemRightButtonUp?.Invoke((Grid)sender);
        }

        private void ChatMessageTextBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                SendChatMessage();
            }
        }

        private void SendButton_OnClick(object sender, RoutedEventArgs e)
        {
            SendChatMessage();
        }

        private void SendChatMessage()
        {
            var chat = DataContext as ChatSubViewModelBase;
            var message = chat?.ChatMessage?.Trim();
            if (string.IsNullOrEmpty(message) || !chat.Sendable)
            {
                return;
            }
            chat.SendChatMessage(message);
            chat.RefreshSendTimer();
        }

        private void MessageScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollMessage?.Invoke(DataContext as ChatSubViewModelBase);
        }
    }
}
