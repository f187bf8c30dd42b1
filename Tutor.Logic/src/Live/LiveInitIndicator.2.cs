/*
 * Shows live or replay start-up progress as lines of text in a TextBlock, driven by
 * LiveInitMessage broadcasts on the default MvvmLight messenger. Init keeps one static indicator
 * registered for a recipient and phase type. StepIntoPhase and Finish send the messages it listens
 * for, and Cleanup unregisters it and drops it. Each phase is appended and the whole list is
 * redrawn, and the finish message closes the list and calls the callback.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using LiveInitState = System.Windows.Controls.TextBlock;

namespace Tutor.Logic.Live
{
    public class LiveInitIndicator
    {
        public Action InitFinishedCallback { get; set; }

        private readonly LiveInitPhaseType type;

        private readonly object recipiend;

        private readonly LiveInitState indicatorBlock;

        private readonly List<string> initPhaseList;

        private static LiveInitIndicator instance;

        private LiveInitIndicator(object recipiend, LiveInitState indicatorBlock, LiveInitPhaseType type)
        {
            this.type = type;
            this.recipiend = recipiend;
            this.indicatorBlock = indicatorBlock;
            this.initPhaseList = new List<string>();
            Messenger.Default.Register<LiveInitMessage>(this.recipiend, OnLiveInitMessage);
        }

        private void OnLiveInitMessage(LiveInitMessage message)
        {
            // Messages for the other phase type are ignored, and so are repeated phase texts. A
            // finish message carries an empty Content, so if an empty phase was added earlier, the
            // finish message is dropped too.
            if (message == null || message.LiveType != type || initPhaseList.Contains(message.Content))
            {
                return;
            }

            if (message.InitFinished)
            {
                // Unregistering here stops any later phase or finish message from reaching this
                // instance, so the callback can run only once.
                CleanUp();
                switch (type)
                {
                    case LiveInitPhaseType.Live:
                        initPhaseList.Add("进入教室...");
                        break;
                    case LiveInitPhaseType.LiveReplay:
                        initPhaseList.Add("进入教室...");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                RefreshPhasesDisplay();
                // The callback runs one second after the closing line is scheduled for display, on
                // the UI thread.
                UIHelper.RunInUIThreadDelay(TimeSpan.FromSeconds(1), () =>
                {
                    InitFinishedCallback?.Invoke();
                });
            }
            else
            {
                initPhaseList.Add(message.Content);
                RefreshPhasesDisplay();
            }
        }

        private void RefreshPhasesDisplay()
        {
            // The text is joined on the calling thread, and only the assignment to the TextBlock
            // is moved to the UI thread.
            var phases = string.Join("\n", initPhaseList);
            UIHelper.RunInUIThread(() =>
            {
                indicatorBlock.Text = phases;
            });
        }

        private void CleanUp()
        {
            Messenger.Default.Unregister<LiveInitMessage>(recipiend, OnLiveInitMessage);
        }

        public static void Init(object recipiend, LiveInitState indicatorBlock, Action finishedCallback, LiveInitPhaseType type)
        {
            // A second Init for the same recipient keeps the existing indicator, even if the
            // TextBlock, callback or type differ.
            if (instance != null && instance.recipiend == recipiend)
            {
                return;
            }

            // The previous indicator is unregistered before it is replaced, so its messages no
            // longer update the old TextBlock.
            instance?.CleanUp();
            instance = new LiveInitIndicator(recipiend, indicatorBlock, type) { InitFinishedCallback = finishedCallback };
        }

        public static void StepIntoPhase(LiveInitPhaseType type, string phase)
        {
            LiveInitMessage.Send(Messenger.Default, type, phase);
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
