/*
 * Reply that maps each requested key path to its resolved value.
 */
using System.Collections.Generic;

namespace Tutor.UI.Web.Params
{
    public class RoomInfoForKeyArg
    {
        public Dictionary<string, object> RoomInfo { get; set; }
    }
}
