/*
 * Reply that carries the whole room info object to the page.
 */
using Tutor.Foundation.Proto.Interface;

namespace Tutor.UI.Web.Params
{
    public class RoomInfoArg
    {
        public IRoomInfoProto RoomInfo { get; set; }
    }
}
