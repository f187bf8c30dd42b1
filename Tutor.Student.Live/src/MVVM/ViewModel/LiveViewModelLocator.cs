/*
 * Services of the signed-in user and of the open room, kept in the MVVM Light container where
 * the room view models resolve them.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Student.Const;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.Replay;

namespace Tutor.Student.MVVM.ViewModel
{
    /// <summary>
    /// Builds each room's view model after registering that room's services in SimpleIoc.Default.
    /// Registration comes first because a constructor may resolve those services, as
    /// SmallReplayPageViewModelBase does with IUserRoleService.
    /// </summary>
    public static class LiveViewModelLocator
    {
        /// <summary>
        /// Replaces any earlier registration of T with this instance.
        /// </summary>
        public static void Register<T>(T service) where T : class
        {
            // SimpleIoc refuses a second factory for the same type, so the old one is removed
            // first.
            if (SimpleIoc.Default.IsRegistered<T>())
            {
                SimpleIoc.Default.Unregister<T>();
            }
            // The factory returns the captured instance, so every resolve of T yields this same
            // object.
            SimpleIoc.Default.Register(() => service);
        }

        /// <summary>
        /// Drops the services of the room that was open; the user's own info stays until logout.
        /// </summary>
        public static void Reset()
        {
            // The room services, which the room code resolves from the container.
            Unregister<IEpisodeService>();
            // These are the same types that RegisterRoom, RegisterSmallRoom and RegisterLargeRoom
            // register. A small room never registers ILessonService, so only this call clears one
            // left by an earlier large room.
            Unregister<ITeamService>();
            Unregister<IUserRoleService>();
            Unregister<ILessonService>();
            Unregister<IToastService>();
            Unregister<IMessageBoxService>();
            // Keyed removal matching the key RegisterVideoLoading uses.
            SimpleIoc.Default.Unregister<IVideoLoadingService>(ServiceIdentifier.LivePagesVideoLoadingService);
        }

        /// <summary>
        /// The one-to-one live room; the page shows its loading.
        /// </summary>
        public static TutorialLivePageViewModel CreateTutorialLivePageViewModel(EpisodeDetailVo episode,
            ILegacyLivePage livePage, ILegacyPlayPage playPage)
        {
            // The false is the replay flag, the same flag RegisterSmallRoom passes. The tutorial
            // room registers only the episode and user-role services, with no team, toast, message
            // box or video loading service.
            var service = RegisterRoom(new EpisodeDataService(episode, false));
            // IUserInfoService is never registered here, so it must already be in the container.
            // The play page is handed over as the loading service.
            return new TutorialLivePageViewModel(service, SimpleIoc.Default.GetInstance<IUserInfoService>(), playPage);
        }

        public static XiaoSmallLivePageViewModel CreateXiaoSmallLivePageViewModel(EpisodeDetailVo episode, ISmallLivePage page)
        {
            var service = RegisterSmallRoom(episode, page);
            // The one EpisodeDataService fills two parameters.
            return new XiaoSmallLivePageViewModel(service, service, SimpleIoc.Default.GetInstance<IUserInfoService>(), page);
        }

        public static ZhongSmallLivePageViewModel CreateZhongSmallLivePageViewModel(EpisodeDetailVo episode, ISmallLivePage page)
        {
            var service = RegisterSmallRoom(episode, page);
            return new ZhongSmallLivePageViewModel(service, service, SimpleIoc.Default.GetInstance<IUserInfoService>(), page);
        }

        public static XiaoLargeForeLivePageViewModel CreateXiaoLargeForeLivePageViewModel(EpisodeDetailVo episode,
            TeamVo team, List<TeamVo> teams, LessonDetailVo lessonDetail, ILessonLivePage page, ICountDownTimerService countDownTimerService)
        {
            // The returned LessonDataService also serves as team, lesson, episode and user-role
            // service.
            var service = RegisterLargeRoom(episode, team, teams, lessonDetail, page);
            // The order of the arguments matches the constructor in XiaoLargeEngLivePageViewModel.
            // The service is passed as episode, team and user-role service, and the page is passed
            // as message box service and as the live page.
            return new XiaoLargeForeLivePageViewModel(service, service, service, SimpleIoc.Default.GetInstance<IUserInfoService>(),
                page, page, countDownTimerService);
        }

        public static XiaoLargeLivePageViewModel CreateXiaoLargeLivePageViewModel(EpisodeDetailVo episode,
            TeamVo team, List<TeamVo> teams, LessonDetailVo lessonDetail, ILessonLivePage page, ICountDownTimerService countDownTimerService)
        {
            var service = RegisterLargeRoom(episode, team, teams, lessonDetail, page);
            return new XiaoLargeLivePageViewModel(service, service, service, SimpleIoc.Default.GetInstance<IUserInfoService>(),
                page, page, countDownTimerService);
        }

        public static ZhongLargeLivePageViewModel CreateZhongLargeLivePageViewModel(EpisodeDetailVo episode,
            TeamVo team, List<TeamVo> teams, LessonDetailVo lessonDetail, ILessonLivePage page)
        {
            var service = RegisterLargeRoom(episode, team, teams, lessonDetail, page);
            // The same mapping without a count-down timer.
            return new ZhongLargeLivePageViewModel(service, service, service, SimpleIoc.Default.GetInstance<IUserInfoService>(),
                page, page);
        }

        public static XiaoLargeEngLivePageViewModel CreateXiaoLargeEngLivePageViewModel(EpisodeDetailVo episode,
            TeamVo team, List<TeamVo> teams, LessonDetailVo lessonDetail, ILessonLivePage page, ICountDownTimerService countDownTimerService)
        {
            var service = RegisterLargeRoom(episode, team, teams, lessonDetail, page);
            return new XiaoLargeEngLivePageViewModel(service, service, service, SimpleIoc.Default.GetInstance<IUserInfoService>(),
                page, page, countDownTimerService);
        }

        /// <summary>
        /// The one-to-one replay room; the page shows its loading and hears when the player starves.
        /// </summary>
        public static TutorialReplayPageViewModel CreateTutorialReplayPageViewModel(EpisodeDetailVo episode,
            ILegacyReplayPage replayPage, ILegacyPlayPage playPage, IReplayPlayerStarvingStateChangedAware starvingStateChangedAware)
        {
            // Same as the live tutorial room but with the replay flag set. The replay view model
            // is given no user-info service.
            var service = RegisterRoom(new EpisodeDataService(episode, true));
            return new TutorialReplayPageViewModel(service, playPage, starvingStateChangedAware);
        }

        public static XiaoSmallReplayPageViewModel CreateXiaoSmallReplayPageViewModel(EpisodeDetailVo episode, ISmallReplayPage page)
        {
            // The trailing true marks the team and episode services as replay data.
            var service = RegisterSmallRoom(episode, page, true);
            return new XiaoSmallReplayPageViewModel(service, SimpleIoc.Default.GetInstance<IUserInfoService>(), page, page);
        }

        public static ZhongSmallReplayPageViewModel CreateZhongSmallReplayPageViewModel(EpisodeDetailVo episode, ISmallReplayPage page)
        {
            var service = RegisterSmallRoom(episode, page, true);
            return new ZhongSmallReplayPageViewModel(service, SimpleIoc.Default.GetInstance<IUserInfoService>(), page, page);
        }

        public static XiaoLargeReplayPageViewModel CreateXiaoLargeReplayPageViewModel(EpisodeDetailVo episode,
            TeamVo team, List<TeamVo> teams, ILessonReplayPage page)
        {
            // Replays have no lesson detail, so null goes in its place.
            var service = RegisterLargeRoom(episode, team, teams, null, page, true);
            return new XiaoLargeReplayPageViewModel(service, service, service, SimpleIoc.Default.GetInstance<IUserInfoService>(), page, page);
        }

        public static ZhongLargeReplayPageViewModel CreateZhongLargeReplayPageViewModel(EpisodeDetailVo episode,
            TeamVo team, List<TeamVo> teams, ILessonReplayPage page)
        {
            var service = RegisterLargeRoom(episode, team, teams, null, page, true);
            return new ZhongLargeReplayPageViewModel(service, service, service, SimpleIoc.Default.GetInstance<IUserInfoService>(), page, page);
        }

        public static XiaoLargeEngReplayPageViewModel CreateXiaoLargeEngReplayPageViewModel(EpisodeDetailVo episode,
            TeamVo team, List<TeamVo> teams, ILessonReplayPage page)
        {
            var service = RegisterLargeRoom(episode, team, teams, null, page, true);
            return new XiaoLargeEngReplayPageViewModel(service, service, service, SimpleIoc.Default.GetInstance<IUserInfoService>(), page, page);
        }

        public static XiaoLargeForeReplayPageViewModel CreateXiaoLargeForeReplayPageViewModel(EpisodeDetailVo episode,
            TeamVo team, List<TeamVo> teams, ILessonReplayPage page)
        {
            var service = RegisterLargeRoom(episode, team, teams, null, page, true);
            return new XiaoLargeForeReplayPageViewModel(service, service, service, SimpleIoc.Default.GetInstance<IUserInfoService>(), page, page);
        }

        /// <summary>
        /// The page must be both toast and message box service; it is registered as each.
        /// </summary>
        private static EpisodeDataService RegisterSmallRoom<TPage>(EpisodeDetailVo episode, TPage page, bool isReplay = false)
            where TPage : class, IToastService, IMessageBoxService
        {
            // The small room's sub view models resolve a team service and a toast service too.
            Register<ITeamService>(new LessonDataService(episode, isReplay));
            Register<IToastService>(page);
            Register<IMessageBoxService>(page);
            RegisterVideoLoading(page);
            // Registered last, and its result returned as the room's episode service.
            return RegisterRoom(new EpisodeDataService(episode, isReplay));
        }

        private static LessonDataService RegisterLargeRoom<TPage>(EpisodeDetailVo episode, TeamVo team, List<TeamVo> teams,
            LessonDetailVo lessonDetail, TPage page, bool isReplay = false)
            where TPage : class, IToastService, IMessageBoxService
        {
            // One object stands for the whole large room and is registered under four interfaces.
            var service = new LessonDataService(episode, isReplay, team, teams, lessonDetail);
            Register<ITeamService>(service);
            Register<ILessonService>(service);
            Register<IToastService>(page);
            Register<IMessageBoxService>(page);
            RegisterVideoLoading(page);
            RegisterRoom(service);
            return service;
        }

        /// <summary>
        /// Takes object because not every room page provides video loading.
        /// </summary>
        private static void RegisterVideoLoading(object page)
        {
            // Cleared first, so a page without IVideoLoadingService does not inherit the previous
            // page's one.
            SimpleIoc.Default.Unregister<IVideoLoadingService>(ServiceIdentifier.LivePagesVideoLoadingService);
            if (page is IVideoLoadingService videoLoadingService)
            {
                SimpleIoc.Default.Register(() => videoLoadingService, ServiceIdentifier.LivePagesVideoLoadingService);
            }
        }

        /// <summary>
        /// The constraint makes one object serve as both episode and user-role service. It is
        /// returned so callers can use it right away.
        /// </summary>
        private static T RegisterRoom<T>(T service) where T : class, IEpisodeService, IUserRoleService
        {
            Register<IEpisodeService>(service);
            Register<IUserRoleService>(service);
            return service;
        }

        /// <summary>
        /// Only removes a type that is registered, so Reset can run when nothing is registered.
        /// </summary>
        private static void Unregister<T>() where T : class
        {
            if (SimpleIoc.Default.IsRegistered<T>())
            {
                SimpleIoc.Default.Unregister<T>();
            }
        }
    }
}
