/*
 * Describes one paged request for admin episode list items: the constructor stores the mode,
 * filters, paging, keyword and time range, and RequestUrl hands them all to UrlFactory to build
 * the address.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Student.API
{
    public class AdminEpisodeListApi : BaseGetApi<List<InnerEpisodeListItemVo>>
    {
        private readonly string _mode;
        private readonly Dictionary<string, string> _filterDictionary;
        private readonly int _offset;
        private readonly int _limit;
        private readonly string _keyword;
        /// <summary>
        /// Both bounds are nullable and passed on separately, so either may be set without the
        /// other.
        /// </summary>
        private readonly long? _timeRangeStart;
        private readonly long? _timeRangeEnd;

        public AdminEpisodeListApi(
            string mode,
            Dictionary<string, string> filterDictionary,
            int offset,
            int limit,
            string keyword = null,
            long? timeRangeStart = null,
            long? timeRangeEnd = null)
        {
            // Values are stored without checks, and the filter dictionary is kept by reference.
            _mode = mode;
            _filterDictionary = filterDictionary;
            _offset = offset;
            _limit = limit;
            _keyword = keyword;
            _timeRangeStart = timeRangeStart;
            _timeRangeEnd = timeRangeEnd;
        }

        protected override string RequestUrl
        {
            get
            {
                // The URL is rebuilt on each read, so caller changes to the filter dictionary show
                // up here.
                return UrlFactory.FormatAdminEpisodeListUrl(
                    _mode,
                    _filterDictionary,
                    _offset,
                    _limit,
                    _keyword,
                    _timeRangeStart,
                    _timeRangeEnd);
            }
        }
    }
}
