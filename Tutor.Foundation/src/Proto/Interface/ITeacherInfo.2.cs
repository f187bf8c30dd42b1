/*
 * Teacher camera availability and video sending flags, each paired with its own Specified flag.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface ITeacherInfo
    {
        bool CameraAvailable { get; }

        bool CameraAvailableSpecified { get; }

        bool VideoSending { get; }

        bool VideoSendingSpecified { get; }
    }
}
