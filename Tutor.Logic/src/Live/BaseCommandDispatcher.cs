/*
 * Routes commands from the native engine to managed handlers on the UI thread. HandleCommand turns
 * a native buffer into a byte array, builds a ProtoUnknown from it and passes it to DispatchProto.
 * DispatchProto may log the proto, then forwards it to ProtoHandler if its command type is in the
 * supported set; otherwise it only logs a warning. Errors, engine messages and media-player
 * messages skip the type check and go straight to their handlers through UIHelper.RunInUIThread.
 * The Replay flag is read by both logging paths and turns all receive logging off.
 */
using System;
using System.Collections.Generic;
using Tutor.EngineWrapper;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Util.Extension;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.ViewModel;

// ReSharper disable CheckNamespace

namespace Tutor.Logic.Live
{
    public class BaseCommandDispatcher
    {
        #region Properties

        /// <summary>
        /// The four handlers are set only by the constructor. The media-player handler may be null,
        /// and it is the only one invoked with a null check.
        /// </summary>
        protected Action<ProtoMessage> ProtoHandler { get; } = null;
        protected Action<EngineErrorMessage> ErrorHandler { get; } = null;
        protected Action<EngineMessage> EngineMessageHandler { get; } = null;
        protected Action<MediaPlayerEngineMessage> MediaPlayerMessageHandler { get; } = null;

        /// <summary>
        /// Read on every dispatch, so toggling it applies to the next command without rebuilding
        /// the dispatcher.
        /// </summary>
        public bool Replay { get; set; }

        /// <summary>
        /// Holds the caller's set itself, not a copy, so later changes to that set change which
        /// command types reach ProtoHandler.
        /// </summary>
        private readonly HashSet<CommandType> _supportedCommandTypeSet;

        #endregion

        #region Constructors and Destructors

        public BaseCommandDispatcher(HashSet<CommandType> supportedCommandTypes, Action<ProtoMessage> protoHandler,
            Action<EngineErrorMessage> errorHandler, Action<EngineMessage> engineMessageHandler,
            Action<MediaPlayerEngineMessage> mediaPlayerMessageHandler = null)
        {
            _supportedCommandTypeSet = supportedCommandTypes;
            ProtoHandler = protoHandler;
            ErrorHandler = errorHandler;
            EngineMessageHandler = engineMessageHandler;
            MediaPlayerMessageHandler = mediaPlayerMessageHandler;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Skips the supported-type check and the receive logging, so a locally built proto always
        /// reaches ProtoHandler under the given type.
        /// </summary>
        public void SendDummyProto(ProtoBuf.IExtensible proto, CommandType type)
        {
            NotifyProto(new ProtoUnknown(type, proto));
        }

        public void DispatchProto(ProtoUnknown proto)
        {
            // A missing wrapper, or a wrapper with no payload, is dropped without any log or
            // warning.
            if (proto?.Proto == null)
            {
                return;
            }

            if (ShouldEnableLogging(proto))
            {
                var logParam = proto.GetLoggingValue(out var hasLoggingAttribute);
                // An event is written only when logging is enabled and the proto also reports a
                // logging attribute. Its path ends with the proto's name.
                if (hasLoggingAttribute)
                {
                    RealTimeLogger.LogEvent($"/debug/receiveProto/{proto.GetProtoName()}", logParam, null,
                        RealTimeLogLevel.Info, EngineLogger);
                }
            }

            var commandType = proto.TypeValue;
            if (_supportedCommandTypeSet.Contains(commandType))
            {
                NotifyProto(proto);
            }
            else
            {
                OnHandleDummy(proto);
            }
        }

        public void HandleCommand(IntPtr data, int length)
        {
            try
            {
                // Turns the native pointer and length into a managed byte array before the proto
                // is built.
                InteropHelper.ParsePtrToByteArray(data, length, out var parsedData);

                var proto = ProtoConstructor.ConstructFromBinaryData(parsedData);

                DispatchProto(proto);
            }
            catch (Exception e)
            {
                // Failures in parsing or dispatch on this thread are logged as warnings and the
                // command is dropped, so the exception does not reach the native caller.
                EngineLogger.Warn(e, nameof(BaseCommandDispatcher));
            }
        }

        public void HandleError(EngineErrorMessage message)
        {
            NotifyError(message);
        }

        public void HandlerEngineMessage(EngineMessage message)
        {
            UIHelper.RunInUIThread(() => { EngineMessageHandler.Invoke(message); });
        }

        #endregion

        #region Methods

        private void NotifyError(EngineErrorMessage message)
        {
            UIHelper.RunInUIThread(() => { ErrorHandler.Invoke(message); });
        }

        private void NotifyProto(ProtoUnknown proto)
        {
            UIHelper.RunInUIThread(() => { ProtoHandler.Invoke(new ProtoMessage(proto)); });
        }

        private void OnHandleDummy(ProtoUnknown proto)
        {
            if (ShouldEnableLogging(proto))
            {
                var type = proto.TypeValue;
                EngineLogger.Warn($"Handle an unexpected command: {type}");
            }
        }

        public void HandlerMediaPlayerEngineMessage(MediaPlayerEngineMessage message)
        {
            UIHelper.RunInUIThread(() => { MediaPlayerMessageHandler?.Invoke(message); });
        }
        #endregion

        #region Control

        /// <summary>
        /// Replay takes precedence: while replaying, nothing is logged, whatever the proto itself
        /// asks for.
        /// </summary>
        private bool ShouldEnableLogging(ProtoUnknown tuple)
        {
            return !Replay && tuple.ShouldEnableLogging();
        }

        #endregion
    }
}
