/*
 * Picks one of three DataTemplates for a chat item: the rich template when the message's
 * RichMessageType is 1, the system template when IsNotChatMessage is true, and otherwise the
 * normal template.
 */
namespace Tutor.Student.MVVM.Control
{
    using System.Windows;
    using System.Windows.Controls;

    using Tutor.Foundation.Chat;

    public class ChatMessageTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SystemMessageDataTemplate { get; set; }
        public DataTemplate NormalChatMessageDataTemplate { get; set; }
        public DataTemplate RichMessageDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ChatMessageItem message = item as ChatMessageItem;
            // The rich check comes first, so an item that matches both cases gets the rich
            // template. An item that is not a ChatMessageItem fails both checks and gets the
            // normal template.
            if (message?.Item.RichMessageType == 1)
            {
                return RichMessageDataTemplate;
            }
            else if (message?.IsNotChatMessage == true)
            {
                return SystemMessageDataTemplate;
            }
            return NormalChatMessageDataTemplate;
        }

    }
}
