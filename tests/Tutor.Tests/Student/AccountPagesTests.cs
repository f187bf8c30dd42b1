using System;
using System.Linq;
using System.Threading.Tasks;
using Tutor.Foundation.Json;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Tests.Logic.Api;
using Tutor.Tests.Support;
using Xunit;

namespace Tutor.Tests.Student
{
    /// <summary>Home (J6) and episode list (J7) requests against the local server as the system proxy.</summary>
    [Collection("Local HTTP server as system proxy")]
    public class AccountPagesTests
    {
        private static T Run<T>(Action<Action<T>, Action<ApiErrorMessage>> start)
        {
            var result = new TaskCompletionSource<T>();
            start(r => result.TrySetResult(r), e => result.TrySetException(new Exception(e.StatusCode.ToString())));
            return ApiLayerTests.Await(result);
        }

        [Fact]
        public void Lessons_are_paged_by_cursor_and_search_takes_its_own_path()
        {
            using (var server = new LocalHttpServer(request => LocalHttpServer.Response.Text(request.Url.Query.Contains("startCursor=0&")
                ? "{\"endCursor\":\"c2\",\"list\":[{\"id\":7,\"title\":\"Math\",\"finished\":true}]}"
                : "{\"endCursor\":\"0\",\"list\":[]}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var first = Run<CursorRangeVo>((ok, fail) => new GetProductsApi("0", "math", "", 20) { CompleteHandler = ok, ErrorHandler = fail }.StartRequest());
                Assert.Equal("c2", first.EndCursor);
                Assert.True(first.List.Single().Finished);
                var next = Run<CursorRangeVo>((ok, fail) => new GetProductsApi(first.EndCursor, "math", "", 20) { CompleteHandler = ok, ErrorHandler = fail }.StartRequest());
                Assert.Equal("0", next.EndCursor);

                var search = new SearchProductApi("0", "frac");
                var found = Run<CursorRangeVo>((ok, fail) => { search.CompleteHandler = ok; search.ErrorHandler = fail; search.StartRequest(); Assert.True(search.IsExecuting); });
                Assert.Equal(7, found.List.Single().Id);
                Assert.False(search.IsExecuting);

                var urls = server.Requests.Select(r => r.Url).ToList();
                Assert.EndsWith("/tutor-student-episode/win/products/current", urls[0].AbsolutePath);
                Assert.Contains("subject=math", urls[0].Query);
                Assert.Contains("startCursor=c2", urls[1].Query);
                Assert.EndsWith("/products/current/search", urls[2].AbsolutePath);
                Assert.Contains("query=frac", urls[2].Query);
            }
        }
    }
}
