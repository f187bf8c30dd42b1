/*
 * Keeps one native command client for the process in static state, created against the live client
 * handle held by LiveClientFactory. StartCommandClient creates and starts it, StopCommandClient
 * stops and destroys it and resets the handle to zero, and SendUserData forwards bytes only while
 * a handle is set.
 */
using System;
using Tutor.EngineWrapper;
using TutorEngineAdapter.sylafen;

namespace Tutor.Logic.Live
{
    public sealed class CommandClientFactory
    {
        /// <summary>
        /// IntPtr.Zero means no client exists, either never started or already stopped.
        /// </summary>
        public static IntPtr CommandClientInstance { get; set; } = IntPtr.Zero;
        private static CommandClientCallbacks _callbacks;

        public static void StartCommandClient(CommandClientConfig config, CommandClientCallbacks callbacks)
        {
            // The callbacks are kept for as long as the client runs and are cleared again on stop.
            _callbacks = callbacks;

            CommandClientInstance = Tutor.EngineWrapper.TutorEngineAdapter.CreateCommandClient(LiveClientFactory.LiveClientInstance, config);
            Tutor.EngineWrapper.TutorEngineAdapter.StartCommandClient(CommandClientInstance, callbacks);
        }

        public static void StopCommandClient()
        {
            // The guard lets Stop be called repeatedly; after the first call the handle is zero
            // and nothing happens.
            if (CommandClientInstance != IntPtr.Zero)
            {
                Tutor.EngineWrapper.TutorEngineAdapter.StopCommandClient(CommandClientInstance);
                // Destroying is done through the live client handle that creation used, so that
                // handle must still be valid here.
                Tutor.EngineWrapper.TutorEngineAdapter.DestroyCommandClient(LiveClientFactory.LiveClientInstance, CommandClientInstance);
                CommandClientInstance = IntPtr.Zero;
                _callbacks = null;
            }
        }

        public static void SendUserData(IntPtr data, int length)
        {
            // Without a running client the data is dropped silently.
            if (CommandClientInstance != IntPtr.Zero)
            {
                Tutor.EngineWrapper.TutorEngineAdapter.CommandClientSendUserData(CommandClientInstance, new CppBytes()
                {
                    buf = data,
                    len = length
                });
            }
        }
    }
}
