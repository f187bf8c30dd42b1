/*
 * Teacher camera and video flags. Each is paired with a Specified flag that, in the protobuf-net
 * style, tells whether the value was present at all.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface ITeacherInfo
    {
        /// <summary>
        /// 指示 Teacher 开启了摄像头
        /// </summary>
        bool CameraAvailable { get; }

        bool CameraAvailableSpecified { get; }

        /// <summary>
        /// 指示 Teacher 开启了 Video 转发，不一定开启了摄像头
        /// </summary>
        bool VideoSending { get; }

        bool VideoSendingSpecified { get; }
    }
}
