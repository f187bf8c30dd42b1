/*
 * Enters an episode from a list (the lesson home, the episode list): asks for the episode as the
 * student sees it, with its real status, then for its teams, and hands both to CompleteHandler
 * with the name of the page that opens it (RoomPageName). Every failure goes to ErrorHandler.
 */
using System;
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Logic.Agent;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Student.MVVM.View;

namespace Tutor.Student.Agent
{
    public class EpisodeEntryAgent : BaseAgent
    {
        private readonly int _episodeId;

        public Action<EpisodeDetailVo, List<TeamVo>, string> CompleteHandler { get; set; }
        public Action<ApiErrorMessage> ErrorHandler { get; set; }

        public EpisodeEntryAgent(int episodeId)
        {
            _episodeId = episodeId;
        }

        public override void StartAgent()
        {
            var episodeApi = new StudentEpisodeDetailApi(_episodeId)
            {
                CompleteHandler = OnEpisode,
                ErrorHandler = OnError
            };
            AddToCleanupList(episodeApi);
            episodeApi.StartRequest();
        }

        private void OnEpisode(EpisodeDetailVo episode)
        {
            var teamInfoApi = new TeamInfoApi(episode.Id)
            {
                CompleteHandler = teams => CompleteHandler?.Invoke(episode, teams, RoomPageName(episode)),
                ErrorHandler = OnError
            };
            AddToCleanupList(teamInfoApi);
            teamInfoApi.StartRequest();
        }

        private void OnError(ApiErrorMessage msg)
        {
            ErrorHandler?.Invoke(msg);
        }

        /// <summary>
        /// The class name of the live page of a live episode, of the replay page of a completed or
        /// finished one, by its live category and, for the older episodes, by its category; null for
        /// any other episode.
        /// </summary>
        public static string RoomPageName(EpisodeDetailVo episode)
        {
            var live = episode.Status == EpisodeStatus.Live;
            if (!live && episode.Status != EpisodeStatus.Completed && episode.Status != EpisodeStatus.Finished)
            {
                return null;
            }

            switch (episode.LiveCategory)
            {
                case EpisodeLiveCategory.Tutorial:
                case EpisodeLiveCategory.TutorialJunior:
                    return live ? nameof(TutorialLivePage) : nameof(TutorialReplayPage);
                case EpisodeLiveCategory.XiaoSmall:
                    return live ? nameof(XiaoSmallLivePage) : nameof(XiaoSmallReplayPage);
                case EpisodeLiveCategory.ZhongSmall:
                    return live ? nameof(ZhongSmallLivePage) : nameof(ZhongSmallReplayPage);
                case EpisodeLiveCategory.XiaoLarge:
                    return live ? nameof(XiaoLargeLivePage) : nameof(XiaoLargeReplayPage);
                case EpisodeLiveCategory.ZhongLarge:
                    return live ? nameof(ZhongLargeLivePage) : nameof(ZhongLargeReplayPage);
                case EpisodeLiveCategory.XiaoLargeEnglish:
                    return live ? nameof(XiaoLargeEngLivePage) : nameof(XiaoLargeEngReplayPage);
                case EpisodeLiveCategory.XiaoLargeForeign:
                    return live ? nameof(XiaoLargeForeLivePage) : nameof(XiaoLargeForeReplayPage);
            }

            switch (episode.Category)
            {
                case EpisodeCategory.XiaoLarge:
                case EpisodeCategory.TestPreJunior:
                case EpisodeCategory.BridgeCourseUpgrade:
                    return live ? nameof(XiaoLargeLivePage) : nameof(XiaoLargeReplayPage);
                case EpisodeCategory.Tutorial:
                case EpisodeCategory.TutorialJunior:
                    return live ? nameof(TutorialLivePage) : nameof(TutorialReplayPage);
                case EpisodeCategory.XiaoSmall:
                    return live ? nameof(XiaoSmallLivePage) : nameof(XiaoSmallReplayPage);
            }

            return null;
        }
    }
}
