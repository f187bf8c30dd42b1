/*
 * The IApiService the program registers: each call starts one request at once and returns it, so
 * the caller can clean it up. Keynote resource items come from the episode's resource-info list,
 * narrowed to the ids asked for; sign-in calls go to the live sign-in service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.Message;
using Tutor.Logic.URL;

namespace Tutor.Logic.API.Mockup
{
    /// <summary>
    /// Each method builds one request for a URL from UrlFactory, starts it at once and returns it
    /// as the ICleanupable the caller cleans up; results and errors go straight to the given
    /// callbacks.
    /// </summary>
    public class ApiService : IApiService
    {
        public ICleanupable GetKeynoteResourceItem(int episodeId, List<string> resourceIds, Action<List<KeynoteResourceItemVo>> completeHandler, Action<ApiErrorMessage> errorHandler)
        {
            // A null item list is treated as empty, and only items whose ResourceId is in
            // resourceIds are kept, in the server's order; for ids [a] and items a, b, c, the
            // callback gets [a].
            var api = new GetApi<List<KeynoteResourceItemVo>>(UrlFactory.FormatResourcesUrl(episodeId))
            {
                CompleteHandler = items => completeHandler?.Invoke((items ?? new List<KeynoteResourceItemVo>()).Where(x => resourceIds.Contains(x.ResourceId)).ToList()),
                ErrorHandler = errorHandler
            };
            api.StartRequest();
            return api;
        }

        /// <summary>
        /// The sign-in info and rank calls pass the caller's callbacks through unchanged.
        /// </summary>
        public ICleanupable GetTeamSignInInfo(int episodeId, int teamId, Action<TeamSignInInfo> completeHandler, Action<ApiErrorMessage> errorHandler)
        {
            var api = new GetApi<TeamSignInInfo>(UrlFactory.FormatTeamSignInInfoUrl(episodeId, teamId))
            {
                CompleteHandler = completeHandler,
                ErrorHandler = errorHandler
            };
            api.StartRequest();
            return api;
        }

        public ICleanupable GetSignInRank(int episodeId, Action<SignInRank> completeHandler, Action<ApiErrorMessage> errorHandler)
        {
            var api = new GetApi<SignInRank>(UrlFactory.FormatSignInRankUrl(episodeId))
            {
                CompleteHandler = completeHandler,
                ErrorHandler = errorHandler
            };
            api.StartRequest();
            return api;
        }

        /// <summary>
        /// Sign-in is the only call sent as a POST, and it sets no Parameters; the episode and team
        /// are formatted into the URL.
        /// </summary>
        public ICleanupable SignIn(int episodeId, int teamId, Action<UserSignInInfo> completeHandler, Action<ApiErrorMessage> errorHandler)
        {
            var api = new PostApi<UserSignInInfo>(UrlFactory.FormatSignInUrl(episodeId, teamId))
            {
                CompleteHandler = completeHandler,
                ErrorHandler = errorHandler
            };
            api.StartPost();
            return api;
        }

        /// <summary>
        /// Thin adapters give the base GET and POST requests a fixed URL from the constructor; the
        /// POST's request type is string, and its result type must be a class.
        /// </summary>
        private class GetApi<T> : BaseGetApi<T>
        {
            private readonly string _url;

            public GetApi(string url)
            {
                _url = url;
            }

            protected override string RequestUrl => _url;
        }

        private class PostApi<TR> : BasePostApi<string, TR> where TR : class
        {
            private readonly string _url;

            public PostApi(string url)
            {
                _url = url;
            }

            protected override string RequestUrl => _url;
        }
    }
}
