/*
 * Drives the API layer against a local HTTP server that poses as the system proxy, so requests
 * meant for the client's *.example hosts reach canned responses. Each test builds a server from a
 * response function and installs it through AsSystemProxy inside a using block, which puts the
 * proxy settings back afterwards. It then starts an API or agent and waits on a
 * TaskCompletionSource that the code's handlers complete from another thread. The cases cover
 * error statuses carried into ApiErrorMessage, login and account-check statuses mapped to
 * LoginErrorCode, the update state chosen from the running and server versions, and an empty
 * cookie file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Logic.API;
using Tutor.Logic.Assigner;
using Tutor.Logic.Login;
using Tutor.Logic.Message;
using Tutor.Logic.Update;
using Tutor.Tests.Support;
using Xunit;

namespace Tutor.Tests.Logic.Api
{
    /// <summary>
    /// The client's *.example hosts reach the local server as the system proxy; the tests share
    /// one collection because the proxy setting is process-wide.
    /// </summary>
    [Collection("Local HTTP server as system proxy")]
    public class ApiLayerTests
    {
        /// <summary>
        /// How long Await waits for a handler before the test fails rather than hanging.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        /// <summary>
        /// Mono's HttpClientHandler sends through SocketsHttpHandler, which takes the system proxy
        /// from http_proxy rather than WebRequest.DefaultWebProxy, so both are set.
        /// </summary>
        internal static IDisposable AsSystemProxy(LocalHttpServer server)
        {
            var defaultProxy = server.AsDefaultProxy();
            // The previous value is read before it is overwritten, so Restore can put it back. A
            // null previous value removes the variable again.
            var previous = Environment.GetEnvironmentVariable("http_proxy");
            Environment.SetEnvironmentVariable("http_proxy", server.BaseUrl);
            // Undoes the setup in reverse order: the environment variable first, then the default
            // proxy.
            return new Restore(() =>
            {
                Environment.SetEnvironmentVariable("http_proxy", previous);
                defaultProxy.Dispose();
            });
        }

        /// <summary>
        /// Turns an action into an IDisposable so callers can scope the proxy setting with using.
        /// </summary>
        private sealed class Restore : IDisposable
        {
            private readonly Action _action;
            public Restore(Action action) { _action = action; }
            public void Dispose() { _action(); }
        }

        internal static T Await<T>(TaskCompletionSource<T> source)
        {
            // Wait returns false on timeout, and the assertion turns that into a failure with a
            // message. If a handler set an exception instead, Wait throws it wrapped in an
            // AggregateException, so reaching the wrong handler fails with that handler's message.
            Assert.True(source.Task.Wait(Timeout), "no answer from the code under test");
            return source.Task.Result;
        }

        [Fact]
        public void A_failed_status_reaches_the_error_handler_with_status_body_and_api_type()
        {
            const int status = 404;
            // Every request gets 404 with a JSON body whose message field the test expects to see
            // as ErrorMessage.
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text("{\"message\":\"nope\"}", status)))
            using (AsSystemProxy(server))
            {
                var error = new TaskCompletionSource<ApiErrorMessage>();
                var api = new PreloadKeynoteResourcesApi
                {
                    CompleteHandler = _ => error.TrySetException(new Exception("completed")),
                    ErrorHandler = e => error.TrySetResult(e),
                };
                api.StartRequest();

                var message = Await(error);
                Assert.Equal((HttpStatusCode)status, message.StatusCode);
                Assert.Equal(typeof(PreloadKeynoteResourcesApi), message.ApiType);
                Assert.Equal("nope", message.ErrorMessage);
                // Single also proves that exactly one request was sent, with no retry after the
                // 404.
                Assert.EndsWith("/tutor-episode-keynote/win/users/current/preload-info", server.Requests.Single().Url.AbsolutePath);
            }
        }

        /// <summary>
        /// Mono cannot read back the SOAP cookie file in a later run, so no test leaves one behind.
        /// </summary>
        internal static void ClearCookies()
        {
            // Clears the two separate cookie stores, CookieManager's and ExtraHttpHandler's file.
            CookieManager.ClearCookie();
            ExtraHttpHandler.ClearCookie();
        }

        [Fact]
        public void An_empty_cookie_file_still_gives_a_cookie_handler()
        {
            // Starts with no cookie file, so the empty file written next is the only one present.
            ExtraHttpHandler.ClearCookie();
            try
            {
                // A reply with no Set-Cookie lines leaves an empty cookie file behind.
                System.IO.File.WriteAllText(System.IO.Path.Combine(Tutor.Foundation.File.Simple.FileHelper.GetTutorTempFolder(), "cookies.txt"), string.Empty);
                // An empty file still counts as existing cookies, so this path is the one
                // GetCookieHandler must survive.
                Assert.True(ExtraHttpHandler.IsCookieExists());

                var handler = ExtraHttpHandler.GetCookieHandler();

                // The handler is built despite the empty file, and its container holds no cookies
                // for the host.
                Assert.Empty(handler.CookieContainer.GetCookies(new Uri("http://tutor.example/")));
            }
            finally
            {
                ExtraHttpHandler.ClearCookie();
            }
        }
    }

    [Collection("Local HTTP server as system proxy")]
    public class LoginAgentTests
    {
        /// <summary>
        /// Fixed credentials. The local server never reads them, so only the status it returns
        /// decides the outcome.
        /// </summary>
        private static UserLoginVo PhoneAndPassword() => new UserLoginVo { Phone = "13800000000", Password = "secret1" };

        [Theory]
        [InlineData(401, LoginErrorCode.Unauthorized)]
        [InlineData(403, LoginErrorCode.Throttled)]
        [InlineData(404, LoginErrorCode.UnRegistered)]
        [InlineData(408, LoginErrorCode.SmsCodeExpired)]
        [InlineData(412, LoginErrorCode.PasswordNotSet)]
        public void A_login_status_maps_to_its_login_error(int status, LoginErrorCode expected)
        {
            // Every request gets the given status with an empty JSON object, so the error code
            // comes from the status alone: for example 403 gives Throttled.
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text("{}", status)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var error = new TaskCompletionSource<LoginErrorCode>();
                var agent = new LoginAgent(PhoneAndPassword())
                {
                    ErrorHandler = code => error.TrySetResult(code),
                    CompleteHandler = _ => error.TrySetException(new Exception("logged in")),
                };
                // Without the account check, the login request is the only one sent.
                agent.StartLogin(needsCheckAccount: false);

                Assert.Equal(expected, ApiLayerTests.Await(error));
                // The agent also records the same code in ErrorCode.
                Assert.Equal(expected, agent.ErrorCode);
            }
        }

        /// <summary>
        /// Traced through the cases: 412 with businessStatus 3 stops at the check as InvalidUser.
        /// businessStatus 1 lets the login go on, and its 401 gives Unauthorized. 403 gives
        /// UnknownError and 500 gives ServerError.
        /// </summary>
        [Theory]
        [InlineData(412, "{\"status\":412,\"businessStatus\":3}", LoginErrorCode.InvalidUser)]
        [InlineData(412, "{\"status\":412,\"businessStatus\":1}", LoginErrorCode.Unauthorized)]
        [InlineData(403, "{\"status\":403}", LoginErrorCode.UnknownError)]
        [InlineData(500, "{\"status\":500}", LoginErrorCode.ServerError)]
        public void A_refused_account_check_maps_to_its_login_error_or_goes_on_to_the_login(int status, string body, LoginErrorCode expected)
        {
            // The login itself answers 401, so Unauthorized means the check let the login go on.
            using (var server = new LocalHttpServer(request => request.Url.AbsolutePath.EndsWith("/check-account")
                ? LocalHttpServer.Response.Text(body, status)
                : LocalHttpServer.Response.Text("{}", 401)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var error = new TaskCompletionSource<LoginErrorCode>();
                var agent = new LoginAgent(PhoneAndPassword())
                {
                    ErrorHandler = code => error.TrySetResult(code),
                    CompleteHandler = _ => error.TrySetException(new Exception("logged in")),
                };
                agent.StartLogin(needsCheckAccount: true);

                Assert.Equal(expected, ApiLayerTests.Await(error));
                // Two requests mean the check passed and the login followed; one means the check
                // stopped the login.
                Assert.Equal(expected == LoginErrorCode.Unauthorized ? 2 : 1, server.Requests.Count);
            }
        }
    }

    [Collection("Local HTTP server as system proxy")]
    public class UpdateCheckTests
    {
        [Theory]
        [InlineData(0, 1, UpdateState.AskUpdate)]
        [InlineData(1, 2, UpdateState.ForceUpdate)]
        [InlineData(0, 0, UpdateState.NoUpdate)]
        public void The_running_version_against_the_server_versions_gives_the_update_state(int minAhead, int currentAhead, UpdateState expected)
        {
            var running = new Version(VersionHelper.GetExecutionVersion());
            string Ahead(int n) => new Version(running.Major + n, 0, 0, 0).ToString();
            var min = minAhead == 0 ? "0.0.0.1" : Ahead(minAhead);
            var current = currentAhead == 0 ? running.ToString() : Ahead(currentAhead);
            var body = "{\"currentVersion\":\"" + current + "\",\"minVersion\":\"" + min + "\",\"url\":\"http://dl.example/setup.exe\"}";
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text(body)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var result = new TaskCompletionSource<UpdateCheckInfoItem>();
                var agent = new UpdateCheckAgent { UpdateCheckFinishHandler = item => result.TrySetResult(item) };
                agent.StartAgent();

                var info = ApiLayerTests.Await(result);
                Assert.Equal(expected, info.UpdateState);
                // The reported Version is the server's currentVersion, not the running one.
                Assert.Equal(current, info.Version);
                Assert.Equal("http://dl.example/setup.exe", info.Url);
                // Single also proves the check made exactly one request.
                Assert.Contains("/tutor-app-version/win/apps/products/", server.Requests.Single().Url.AbsolutePath);
            }
        }
    }
}
