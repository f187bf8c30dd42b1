/*
 * Room info key paths to resolve. If empty or null, the whole room info is returned.
 */
using System.Collections.Generic;

namespace Tutor.UI.Web.Params
{
    public class GetRoomInfoArg
    {
        public List<string> Keys { get; set; }
    }
}
