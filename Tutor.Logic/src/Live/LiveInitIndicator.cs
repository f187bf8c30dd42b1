/*
 * Shows the classroom-entry phases of one live or replay session in a TextBlock. Static Init
 * creates the single active indicator and subscribes it to LiveInitMessage under the given
 * recipient. StepIntoPhase and Finish broadcast those messages, so callers need no reference to
 * the indicator. Each new phase is appended and the whole list is redrawn on the UI thread. The
 * finish message unsubscribes, shows a closing line and runs the callback one second later.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;

namespace Tutor.Logic.Live
{
    public class LiveInitIndicator
    {
        private readonly LiveInitPhaseType type;
        private readonly object recipiend;
        private readonly TextBlock indicatorBlock;
        private readonly List<string> initPhaseList;
        private static LiveInitIndicator instance;

        public Action InitFinishedCallback { get; set; }

        private LiveInitIndicator(object recipiend, TextBlock indicatorBlock, LiveInitPhaseType type)
        {
            this.type = type;
            this.recipiend = recipiend;
            this.indicatorBlock = indicatorBlock;
            this.initPhaseList = new List<string>();
            Messenger.Default.Register<LiveInitMessage>(this.recipiend, this.OnLiveInitMessage);
        }

        private void OnLiveInitMessage(LiveInitMessage message)
        {
            if (message == null || message.LiveType != this.type)
            {
                return;
            }

            // A phase text that is already shown is dropped, so a repeated step appears only once.
            if (initPhaseList.Contains(message.Content))
            {
                return;
            }

            if (message.InitFinished)
            {
                // Unsubscribes first so later messages no longer change the block; any phase type
                // other than Live or LiveReplay throws below, after the subscription is already
                // gone.
                CleanUp();
                switch (type)
                {
                    case LiveInitPhaseType.Live:
                        this.initPhaseList.Add("进入教室...");
                        break;
                    case LiveInitPhaseType.LiveReplay:
                        this.initPhaseList.Add("进入教室...");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                RefreshPhasesDisplay();

                // The one-second delay leaves the closing line visible before the callback runs.
                UIHelper.RunInUIThreadDelay(TimeSpan.FromSeconds(1.0), () =>
                {
                    this.InitFinishedCallback?.Invoke();
                });
                return;
            }

            this.initPhaseList.Add(message.Content);
            RefreshPhasesDisplay();
        }

        private void RefreshPhasesDisplay()
        {
            // The text is built before switching threads, so each update shows the list as it was
            // when this call ran.
            var phases = string.Join("\n", this.initPhaseList);
            UIHelper.RunInUIThread(() =>
            {
                this.indicatorBlock.Text = phases;
            });
        }

        private void CleanUp()
        {
            Messenger.Default.Unregister<LiveInitMessage>(this.recipiend, this.OnLiveInitMessage);
        }

        public static void Init(object recipiend, TextBlock indicatorBlock, Action finishedCallback, LiveInitPhaseType type)
        {
            // The same recipient keeps the existing indicator with its block and callback; this
            // holds even after it has finished, until Cleanup clears the instance.
            if (instance != null && instance.recipiend == recipiend)
            {
                return;
            }

            instance?.CleanUp();
            instance = new LiveInitIndicator(recipiend, indicatorBlock, type) {InitFinishedCallback = finishedCallback};
        }

        public static void StepIntoPhase(LiveInitPhaseType type, string phase)
        {
            LiveInitMessage.Send(Messenger.Default,type, phase);
        }

        public static void Finish(LiveInitPhaseType type)
        {
            LiveInitMessage.Send(Messenger.Default, type, string.Empty, true);
        }

        public static void Cleanup()
        {
            instance?.CleanUp();
            instance = null;
        }
    }
}
