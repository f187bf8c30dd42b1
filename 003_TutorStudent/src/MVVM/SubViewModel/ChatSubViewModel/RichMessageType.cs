/*
 * Kinds of chat content (ChatItem.RichMessageType).
 */
namespace Tutor.Student.MVVM.SubViewModel.ChatSubViewModel
{
    public enum RichMessageType
    {
        // Guess: plain text 0, an image 1.
        Text = 0,
        Image = 1
    }
}
