/*
 * The current team plus a list of teams.
 */
namespace Tutor.Foundation.Service
{
    using System.Collections.Generic;
    using Tutor.Foundation.Json;

    public interface ITeamService
    {
        TeamVo Team { get; }

        List<TeamVo> Teams { get; }
    }
}
