/*
 * Declares the asynchronous service contract for fetching keynote resource items and for team
 * sign-in: the team's sign-in info, the sign-in rank and the sign-in call itself. Every call takes
 * an episode id. It reports success through a typed completion callback and failure through an
 * ApiErrorMessage callback, and it returns an ICleanupable for the caller to keep.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Tutor.Logic;
using Tutor.Foundation.Interface;
using Tutor.Logic.Message;
using Tutor.Foundation.Json;
using Tutor.Logic.Config;
namespace Tutor.Logic.API
{
    namespace Mockup
    {
        public interface IApiService
        {
            ICleanupable GetKeynoteResourceItem(
                int episodeId,
                List<string> resourceIds,
                Action<List<KeynoteResourceItemVo>> completeHandler,
                Action<ApiErrorMessage> errorHandler);

            ICleanupable GetTeamSignInInfo(
                int episodeId,
                int teamId,
                Action<TeamSignInInfo> completeHandler,
                Action<ApiErrorMessage> errorHandler);

            ICleanupable GetSignInRank(
                int episodeId,
                Action<SignInRank> completeHandler,
                Action<ApiErrorMessage> errorHandler);

            /// <summary>
            /// SignIn and GetTeamSignInInfo are scoped to a team as well as an episode, while
            /// GetSignInRank takes only the episode.
            /// </summary>
            ICleanupable SignIn(
                int episodeId,
                int teamId,
                Action<UserSignInInfo> completeHandler,
                Action<ApiErrorMessage> errorHandler);
        }

    }
}
