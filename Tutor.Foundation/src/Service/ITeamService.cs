/*
 * A single TeamVo and a list of TeamVo, both read-only.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    public interface ITeamService
    {
        TeamVo Team { get; }

        List<TeamVo> Teams { get; }
    }
}
