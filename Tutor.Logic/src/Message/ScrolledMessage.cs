/*
 * Reports scrolling in a named scroll viewer with the last item, its index, the total count and a
 * user id.
 */
namespace Tutor.Logic.Message
{
    public class ScrolledMessage:BaseMessage
    {

        public string ScrollViewerName { get; set; }
        public int LastItemIndex { get; set; }
        public int TotalCount { get; set; }

        public object LastItem { get; set; }

        public int UserId { get; set; }


        public ScrolledMessage()
        {
        }
    }
}
