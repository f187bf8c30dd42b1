/*
 * Kind of video being received: none, camera or video.
 */
namespace Tutor.Student.MVVM.SubViewModel
{
    public enum ReceivingVideoType
    {
        None = 0,
        Camera = 1,
        Video = 2
    }
}
