/*
 * Kinds of chat content (ChatItem.RichMessageType).
 */
namespace Tutor.Student.MVVM.SubViewModel.ChatSubViewModel
{
    public enum RichMessageType
    {
        Text = 0,
        Image = 1
    }
}
