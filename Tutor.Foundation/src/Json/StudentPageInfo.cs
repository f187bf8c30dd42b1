/*
 * Holds paging figures sent by the server, namely total items, total pages, page size and current
 * page, each with its own change notification.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 分页信息
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class StudentPageInfo : ObservableObject
    {
        private int _totalItem;
        private int _totalPage;
        private int _pageSize;
        private int _currentPage;

        /// <summary>
        /// 总项目数
        /// </summary>
        [JsonProperty(PropertyName = "totalItem", NullValueHandling = NullValueHandling.Ignore)]
        public int TotalItem
        {
            get { return _totalItem; }
            set { Set(() => TotalItem, ref _totalItem, value); }
        }

        /// <summary>
        /// 总页数
        /// </summary>
        [JsonProperty(PropertyName = "totalPage", NullValueHandling = NullValueHandling.Ignore)]
        public int TotalPage
        {
            get { return _totalPage; }
            // Taken as sent rather than derived: TotalItem 45 with PageSize 20 would mean 3 pages,
            // but nothing here computes or checks that, so the four values agree only if the
            // server's do.
            set { Set(() => TotalPage, ref _totalPage, value); }
        }

        /// <summary>
        /// 每页项目数
        /// </summary>
        [JsonProperty(PropertyName = "pageSize", NullValueHandling = NullValueHandling.Ignore)]
        public int PageSize
        {
            get { return _pageSize; }
            // An absent pageSize leaves 0, so any division by PageSize must guard against zero.
            set { Set(() => PageSize, ref _pageSize, value); }
        }

        /// <summary>
        /// 当前页
        /// </summary>
        [JsonProperty(PropertyName = "currentPage", NullValueHandling = NullValueHandling.Ignore)]
        public int CurrentPage
        {
            get { return _currentPage; }
            // Nothing here fixes whether pages count from 0 or from 1.
            set { Set(() => CurrentPage, ref _currentPage, value); }
        }
    }
}
