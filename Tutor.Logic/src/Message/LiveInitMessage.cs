/*
 * Reports a live-init phase, with its phase type, text content and whether init has finished. Send
 * builds and posts one in a single call.
 */
using GalaSoft.MvvmLight.Messaging;
using Tutor.Logic.Live;


namespace Tutor.Logic.Message
{
    public class LiveInitMessage : BaseMessage
    {
        public LiveInitPhaseType LiveType { get; set; }

        public string Content { get; set; }

        public bool InitFinished { get; set; }

        /// <summary>
        /// initFinished defaults to false, so only the final call needs to pass true. The message
        /// goes through the messenger passed in, not Messenger.Default.
        /// </summary>
        public static void Send(IMessenger messenger, LiveInitPhaseType type, string content, bool initFinished = false)
        {
            messenger.Send(new LiveInitMessage
            {
                LiveType = type,
                Content = content,
                InitFinished = initFinished,
            });
        }
    }
}
