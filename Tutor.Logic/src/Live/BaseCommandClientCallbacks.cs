/*
 * Base for handlers of command-client connection events. A subclass converts implicitly into the
 * CommandClientCallbacks delegate set, with each delegate bound to that instance's override.
 */
using TutorEngineAdapter.sylafen;
using Tutor.EngineWrapper;

namespace Tutor.Logic.Live
{
    public abstract class BaseCommandClientCallbacks
    {
        public abstract void OnUserData(CppBytes data);

        public abstract void OnConnecting();

        public abstract void OnConnected();

        public abstract void OnReconnecting(CppString reason);

        public abstract void OnDisconnected(DisconnectCode code, int subCode, CppString errorMsg);

        /// <summary>
        /// Each conversion builds a new callbacks object.
        /// </summary>
        public static implicit operator CommandClientCallbacks(BaseCommandClientCallbacks callback)
        {
            return new CommandClientCallbacks
            {
                OnUserData = callback.OnUserData,
                OnConnecting = callback.OnConnecting,
                OnConnected = callback.OnConnected,
                OnReconnecting = callback.OnReconnecting,
                OnDisconnected = callback.OnDisconnected
            };
        }
    }
}
