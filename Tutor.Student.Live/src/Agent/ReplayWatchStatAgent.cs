/*
 * Records which stretches of a replay a student watches and for how long, and posts them for the
 * episode once a minute and again on cleanup. Playback events split viewing into entries:
 * initialization and the start of a seek close the open entry and open a new one, the end of a
 * seek moves it to the landing position, and position updates push its end forward. Closed entries
 * wait in a pending list until a post succeeds. ReplayPlayerInitialized registers the minute
 * timer, so no periodic post happens before it runs.
 */
using System.Linq;
using System.Timers;
using Tutor.Foundation.Const;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Logic.Agent;
using Tutor.Logic.API.Base;
using Tutor.Logic.Message;
using Tutor.Student.API;

namespace Tutor.Student.Agent
{
    public class ReplayWatchStatAgent : BaseAgent
    {
        private readonly int _episodeId;
        /// <summary>
        /// Set by the first SeekStarted, so repeated start events during one seek open only one new
        /// entry.
        /// </summary>
        private bool _isSeek;
        private ReplayWatchStatParamEntry _currentEntry;
        /// <summary>
        /// Holds closed entries not yet accepted by the server; only the post's CompleteHandler
        /// clears it.
        /// </summary>
        private readonly ReplayWatchStatParam _replayWatchStatParam;

        public ReplayWatchStatAgent(int episodeId)
        {
            _episodeId = episodeId;
            _replayWatchStatParam = new ReplayWatchStatParam
                {
                    StatParamEntries = new System.Collections.Generic.List<ReplayWatchStatParamEntry>()
                };
        }

        public override void StartAgent()
        {
        }

        public void OnPlayerNptUpdated(long npt)
        {
            // The lifted comparison is false when there is no entry, and positions before StartNpt
            // are ignored, so EndNpt never falls behind the start.
            if (_currentEntry?.StartNpt <= npt)
            {
                _currentEntry.EndNpt = npt;
            }
        }

        public void ReplayPlayerInitialized(long npt)
        {
            AddCurrentEntry(npt);
            TimerCenter.AddOneMinuteElapsedHandler(PostReplayWatchStat);
        }

        public void SeekStarted(long npt)
        {
            if (!_isSeek)
            {
                AddCurrentEntry(npt);
                _isSeek = true;
            }
        }

        public void SeekFinished(long npt)
        {
            if (_currentEntry != null)
            {
                // StartWatchTime is kept from the start of the seek, so time spent seeking counts
                // toward this entry's duration.
                _currentEntry.StartNpt = npt;
                _currentEntry.EndNpt = npt;
            }

            _isSeek = false;
        }

        private void PostReplayWatchStat(object sender, ElapsedEventArgs e)
        {
            PostReplayWatchStat();
        }

        private void PostReplayWatchStat()
        {
            UpdateCurrentEntryDuration();

            // Copies the pending list, so the open entry is sent without being queued.
            ReplayWatchStatParam param = new ReplayWatchStatParam
                {
                    StatParamEntries =
                        new System.Collections.Generic.List<ReplayWatchStatParamEntry>(
                            _replayWatchStatParam.StatParamEntries)
                };

            // The open entry stays open after posting, and next minute it is sent again with a
            // longer duration.
            if (_currentEntry?.DurationInSeconds > 0)
            {
                param.StatParamEntries.Add(_currentEntry);
            }

            if (param.StatParamEntries.Any())
            {
                ReplayWatchStatApi api = new ReplayWatchStatApi(_episodeId)
                    {
                        CompleteHandler = (HttpMessage result) => { _replayWatchStatParam.StatParamEntries.Clear(); },
                        ErrorHandler = (ApiErrorMessage message) =>
                            {
                                Logger.CommonLogger.Error("Post replay watch stat failed");
                            }
                    };
                AddToCleanupList(api);
                api.StartPost(param, HttpResponseContentType.String);
            }
        }

        private void AddCurrentEntry(long npt)
        {
            if (_currentEntry != null)
            {
                UpdateCurrentEntryDuration();
                // Entries shorter than one second have a duration of 0 and are dropped instead of
                // queued.
                if (_currentEntry?.DurationInSeconds > 0)
                {
                    _replayWatchStatParam.StatParamEntries.Add(_currentEntry);
                }
            }
            _currentEntry = new ReplayWatchStatParamEntry
                {
                    StartWatchTime = TimeManager.UtcNowMillisecond,
                    DurationInSeconds = 0,
                    StartNpt = npt,
                    EndNpt = npt
                };
        }

        private void UpdateCurrentEntryDuration()
        {
            if (_currentEntry != null)
            {
                // Milliseconds since StartWatchTime, truncated to whole seconds: start 1,000,000
                // and now 1,065,500 gives 65.
                _currentEntry.DurationInSeconds =
                    (int)(TimeManager.UtcNowMillisecond - _currentEntry.StartWatchTime) / 1000;
            }
        }

        public override void Cleanup()
        {
            // The timer handler is removed first, and then the final post sends whatever remains.
            TimerCenter.RemoveOneMinuteElapsedHandler(PostReplayWatchStat);
            PostReplayWatchStat();
            base.Cleanup();
        }
    }
}
