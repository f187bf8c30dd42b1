/*
 * The message list of one chat (a ChatSubViewModelBase is its DataContext). A right click on a
 * message hands the message's grid to ChatMessageItemRightButtonUp (the ban pop-up); scrolling asks
 * ScrollMessage, which closes that pop-up.
 */
using System;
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

        private void MessageScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollMessage?.Invoke(DataContext as ChatSubViewModelBase);
        }
    }
}
