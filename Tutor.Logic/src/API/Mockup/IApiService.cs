/*
 * Contract for mockup API calls that fetch keynote resource items and team sign-in data, and that
 * perform a sign-in for an episode and team. Each call reports its result through a completion
 * handler or an error handler that receives an ApiErrorMessage. Each call also returns an
 * ICleanupable to the caller.
 */
using System;
using System.Collections.Generic;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Logic.Message;

namespace Tutor.Logic.API.Mockup
{
    public interface IApiService
    {
        ICleanupable GetKeynoteResourceItem(int episodeId, List<string> resourceIds, Action<List<KeynoteResourceItemVo>> completeHandler, Action<ApiErrorMessage> errorHandler);

        // 签到数据
        ICleanupable GetTeamSignInInfo(int episodeId, int teamId, Action<TeamSignInInfo> completeHandler, Action<ApiErrorMessage> errorHandler);
        ICleanupable GetSignInRank(int episodeId, Action<SignInRank> completeHandler, Action<ApiErrorMessage> errorHandler);
        ICleanupable SignIn(int episodeId, int teamId, Action<UserSignInInfo> completeHandler, Action<ApiErrorMessage> errorHandler);
    }
}
