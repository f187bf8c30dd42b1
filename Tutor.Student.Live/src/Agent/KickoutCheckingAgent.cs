/*
 * While the student is signed in, asks the server now and then whether this session was kicked
 * out by a login on another device, and if so sends the LogoutMessage the main window handles.
 */
using System.Timers;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;
using Tutor.Student.API;

namespace Tutor.Student.Agent
{
    public static class KickoutCheckingAgent
    {
        private static readonly object Lock = new object();
        private static bool _checking;

        // One check a minute.
        public static void StartChecking()
        {
            lock (Lock)
            {
                if (_checking) return;
                _checking = true;
                TimerCenter.AddOneMinuteElapsedHandler(OnElapsed);
            }
        }

        public static void StopChecking()
        {
            lock (Lock)
            {
                _checking = false;
                TimerCenter.RemoveOneMinuteElapsedHandler(OnElapsed);
            }
        }

        public static void Check()
        {
            var api = new LoginInfoApi
            {
                CompleteHandler = info =>
                {
                    if (info != null && info.Kickout)
                    {
                        SendLogoutMessage();
                    }
                }
            };
            api.StartRequest();
        }

        public static void SendLogoutMessage()
        {
            Messenger.Default.Send(new LogoutMessage());
        }

        private static void OnElapsed(object sender, ElapsedEventArgs e)
        {
            Check();
        }
    }
}
