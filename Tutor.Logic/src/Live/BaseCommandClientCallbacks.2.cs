/*
 * Adapts a managed object to the engine wrapper's CommandClientCallbacks. A subclass overrides the
 * five abstract handlers, and the implicit conversion builds a CommandClientCallbacks whose
 * delegates point at that instance's overrides.
 */
using Tutor.EngineWrapper;
using TutorEngineAdapter.sylafen;

namespace Tutor.Logic.Live
{
    public abstract class BaseCommandClientCallbacks
    {
        /// <summary>
        /// Each conversion creates a new object, so converting one instance twice gives two
        /// distinct callback sets bound to the same handlers.
        /// </summary>
        public static implicit operator CommandClientCallbacks(BaseCommandClientCallbacks callback)
        {
            return new CommandClientCallbacks
            {
                OnUserData = callback.OnUserData,
                OnConnecting = callback.OnConnecting,
                OnConnected = callback.OnConnected,
                OnReconnecting = callback.OnReconnecting,
                OnDisconnected = callback.OnDisconnected,
            };
        }

        public abstract void OnUserData(CppBytes data);

        public abstract void OnConnecting();

        public abstract void OnConnected();

        public abstract void OnReconnecting(CppString reason);

        public abstract void OnDisconnected(DisconnectCode code, int subCode, CppString errorMsg);
    }
}
