/*
 * GETs one cursor page of the student's products whose text matches a query.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class SearchProductApi : BaseGetApi<CursorRangeVo>
    {
        private readonly string _startCursor;
        private readonly string _query;

        public SearchProductApi(string startCursor, string query)
        {
            _startCursor = startCursor;
            _query = query;
        }

        protected override string RequestUrl => UrlFactory.SearchProductUrl(_startCursor, _query);
    }
}
