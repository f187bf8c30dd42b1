/*
 * Defines the common message base and the engine, kick-out, logout, live-setup and minimize
 * messages passed between parts of the app. Most carry only a type enum and a few values for the
 * recipient to act on.
 */
using System;
using Tutor.Logic.Unit;

namespace Tutor.Logic.Message
{
    public class BaseMessage 
    {
        public UnitId UnitId { get; set; }

        public bool Handled { get; set; }

        public Type ViewModelType { get; set; }
    }

    public class EngineErrorMessage:BaseMessage
    {
        public CombineErrorCode ErrorCode { get; set; }
        public int SubCode { get; set; }

        /// <summary>
        /// Captures the combined error code together with its subcode so recipients get both in one
        /// message.
        /// </summary>
        public EngineErrorMessage(CombineErrorCode errorcode, int subcode)
        {
            ErrorCode = errorcode;
            SubCode = subcode;
        }

        public EngineErrorMessage(TutorEngineAdapter.sylafen.DisconnectCode code, int subcode)
            : this((CombineErrorCode)code, subcode)
        {
        }
    }

    public class MediaPlayerEngineMessage : BaseMessage
    {
        public MediaPlayerEngineMessageType Type { get; set; }

        public int Id { get; set; }

        public int What { get; set; }

        public int Extra { get; set; }
    }

    public class EngineMessage : BaseMessage
    {
        public EngineMessageType Type { get; set; }

        public object Data { get; set; }
    }

    public class KickoutMessage : BaseMessage
    {

    }

    public class LogoutMessage : BaseMessage
    {
        public bool KeepUsernameAndPassword { get; set; } //if false, usename and password will also be cleared.
    }

    public class LiveInitMessage : BaseMessage 
    {
        public Tutor.Logic.Live.LiveInitPhaseType LiveType { get; set; }

        public string Content { get; set; }

        public bool InitFinished { get; set; }

        /// <summary>
        /// Builds and sends a LiveInitMessage in one call. InitFinished stays false unless the
        /// caller passes true.
        /// </summary>
        public static void Send(GalaSoft.MvvmLight.Messaging.IMessenger messenger, Live.LiveInitPhaseType type, string content, bool initFinished = false)
        {
            messenger.Send(new LiveInitMessage() { LiveType = type, Content = content, InitFinished = initFinished });
        }
    }

    public class MinimizeMessage : BaseMessage
    {

    }
}
