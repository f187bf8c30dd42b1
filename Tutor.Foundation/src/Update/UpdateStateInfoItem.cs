/* One progress report of an update: the UpdateStep reached, as its number, and for downloads the bytes so far and in total. */
namespace Tutor.Foundation.Update
{
    public class UpdateStateInfoItem
    {
        public int UpdateStep { get; set; }

        public long TotalSize { get; set; }

        public long CurrentSize { get; set; }
    }
}
