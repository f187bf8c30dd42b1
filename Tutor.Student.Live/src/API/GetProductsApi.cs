/*
 * GETs one cursor page of the student's products (lessons) under a subject and a type filter.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class GetProductsApi : BaseGetApi<CursorRangeVo>
    {
        private readonly string _startCursor;
        private readonly string _subject;
        private readonly string _type;
        private readonly int _limit;

        public GetProductsApi(string startCursor, string subject, string type, int limit)
        {
            _startCursor = startCursor;
            _subject = subject;
            _type = type;
            _limit = limit;
        }

        protected override string RequestUrl => UrlFactory.GetProductsUrl(_startCursor, _subject, _type, _limit);
    }
}
