/*
 * Shows engine statistics for one sender while debug mode is on. Statistics messages arrive as
 * JSON objects keyed by sender id, and the value under this instance's id becomes the bound
 * Statistics text.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json.Linq;
using Tutor.Logic.Message;

namespace Tutor.Logic.ViewModel
{
    public class VideoDebugInfoSubViewModel : TutorViewModelBase, IEngineMessageHandler
    {
        private readonly int _senderId;

        private string _statistics;

        public VideoDebugInfoSubViewModel(int senderId)
        {
            this._senderId = senderId;
            Messenger.Default.Register<AppStatusUpdateMessage>(this, OnAppStatusUpdateMessage); // 监听调试按钮消息
        }

        private void OnAppStatusUpdateMessage(AppStatusUpdateMessage message)
        {
        }

        public void OnEngineMessage(EngineMessage message)
        {
            switch (message.Type)
            {
                case EngineMessageType.EngineStatisticsUpdated:
                    OnEngineStatusticsUpdated(message);
                    break;
            }
        }

        private void OnEngineStatusticsUpdated(EngineMessage message)
        {
            // When IsDebug is false, updates are ignored and Statistics keeps its last value.
            if (!IsDebug) return;

            var stats = (string)message.Data;
            if (string.IsNullOrWhiteSpace(stats)) return;

            var obj = JObject.Parse(stats);
            foreach (var kvp in obj)
            {
                var key = kvp.Key;
                var value = kvp.Value;

                int senderId = -1;
                // A key that is not an integer sets senderId to 0, because TryParse overwrites it
                // on failure. For example, with {"3":{…},"7":{…}} and sender 7, Statistics becomes
                // the text of the value under "7" and the loop stops.
                int.TryParse(key, out senderId);

                if (senderId == this._senderId)
                {
                    this.Statistics = value.ToString();
                    return;
                }
            }
        }

        public string Statistics
        {
            get { return _statistics; }
            set { Set(() => Statistics, ref _statistics, value); }
        }

        private bool _isDebug = false;

        public bool IsDebug
        {
            get { return _isDebug; }
            set { Set(() => IsDebug, ref _isDebug, value); }
        }
    }
}
