/*
 * Drives ExerciseReportApi against a local HTTP server that is set as the system proxy and checks
 * both directions of one call. A list of answers for an episode is posted, and the server's raw
 * byte body must come back unchanged in the completion message. The request the server recorded is
 * then checked for its method, its path and its JSON body.
 */
using System;
using System.Collections.Generic;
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
    /// <summary>
    /// The one-to-one room's exercise report: the answers go up as JSON and the report comes
    /// back as bytes, which TutorialLivePage hands on to the room only when they are bytes.
    /// </summary>
    [Collection("Local HTTP server as system proxy")]
    public class ExerciseReportApiTests
    {
        [Fact]
        public void Answers_are_posted_and_the_report_comes_back_as_bytes()
        {
            var report = new byte[] { 16, 1, 2 };
            using (var server = new LocalHttpServer(_ => new LocalHttpServer.Response { Body = report }))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                // The API reports only through callbacks, so a TaskCompletionSource turns either
                // outcome into one awaitable result; an error becomes an exception that carries
                // the server's error message.
                var done = new TaskCompletionSource<HttpMessage>();
                var api = new ExerciseReportApi(42)
                {
                    CompleteHandler = m => done.TrySetResult(m),
                    ErrorHandler = e => done.TrySetException(new Exception(e.ErrorMessage)),
                };
                api.StartPost(new List<UserAnswerVo> { new UserAnswerVo { QuestionId = 7, Time = 5 } });

                Assert.Equal(report, ApiLayerTests.Await(done).Response);
                var request = server.Requests.Single();
                Assert.Equal("POST", request.Method);
                Assert.Contains("/tutor-exercise/win/", request.Url.AbsolutePath);
                // The episode id given to the constructor, 42, becomes the path segment just
                // before the exercise suffix.
                Assert.EndsWith("/episodes/42/inclass-exercise", request.Url.AbsolutePath);
                Assert.Contains("\"questionId\":7", request.BodyText);
            }
        }
    }
}
