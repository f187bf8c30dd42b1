/*
 * Plain data holder pairing a user id with a team id.
 */
namespace Tutor.Student.MVVM.SubViewModel.ChatSubViewModel
{
    public class ScrollMessage
    {
        public int UserId { get; set; }
        public int TeamId { get; set; }
    }
}
