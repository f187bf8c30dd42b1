/*
 * Names which audio or video device setting changed, with one member each for the microphone,
 * speaker and camera, for use as a message type.
 */
using Tutor.Logic.List;
using Tutor.Logic.Config;
using Tutor.Foundation.Interface;
using Tutor.Foundation;

using GalaSoft.MvvmLight.Messaging;

using NLogMan = NLog.LogManager;
using Tutor.Logic.Crash;

namespace Tutor.Logic
{
    namespace Message
    {

        public enum DeviceSettingsMessageType
        {
            MicphoneSettingsChanged,
            SpeakerSettingsChanged,
            CameraSettingsChanged
        }
    }
}
