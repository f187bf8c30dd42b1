/*
 * Audio request and reply shapes. AudioInfo names a sound inside an audio context, and
 * AudioContext and Sound return the ids that the host assigns.
 */
namespace Tutor.UI.Web.Params
{
    public class AudioOptions
    {
        public string Url { get; set; }
        public bool Loop { get; set; }
        /// <summary>
        /// The On* strings identify page callbacks. OnLoadError is passed to
        /// ExecuteCallBackJavascriptFunction when context creation returns Id "-1".
        /// </summary>
        public string OnLoad { get; set; }
        public string OnLoadError { get; set; }
        public string OnPlay { get; set; }
        public string OnPlayError { get; set; }
        public string OnPause { get; set; }
        public string OnStop { get; set; }
        public string OnEnd { get; set; }
    }

    public class AudioContext
    {
        public string Id { get; set; }
    }

    public class Sound
    {
        public string Id { get; set; }
    }

    public class AudioInfo
    {
        public string AudioContextId { get; set; }
        public string SoundId { get; set; }
    }

    public class SoundInfo
    {
        public string SoundId { get; set; }
    }
}
