using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;
using Tutor.Student.Agent;
using Tutor.Student.Logic.Unit;
using Tutor.Student.Logic.UnitManager;
using Tutor.Tests.Logic.Api;
using Tutor.Tests.Support;
using Xunit;

namespace Tutor.Tests.Student
{
    /// <summary>The program's start (J1, J3, J5) and the older PIN-code entry (J16) against the local server.</summary>
    [Collection("Local HTTP server as system proxy")]
    public class StartTests
    {
        [Fact]
        public void A_saved_cookie_signs_in_and_gives_the_user_type()
        {
            ApiLayerTests.ClearCookies();
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text("{\"id\":5,\"userType\":\"tutee\",\"nickname\":\"Li\"}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                try
                {
                    CookieManager.SaveCookie(new[] { "sess=s3ss; Domain=.edu-online.example; Path=/" });
                    Assert.True(CookieManager.IsCookieExists());

                    var result = new TaskCompletionSource<StudentSummaryVo>();
                    new StudentSummaryAgent
                    {
                        CompleteHandler = s => result.TrySetResult(s),
                        ErrorHandler = e => result.TrySetException(new Exception(e.ToString()))
                    }.StartAgent();

                    var user = ApiLayerTests.Await(result);
                    Assert.Equal(5, user.Id);
                    // MainWindow opens the episode list for this user type.
                    Assert.Equal(UserType.Tutee, user.UserType);
                    var request = server.Requests.Single();
                    Assert.EndsWith("/users/current/summary", request.Url.AbsolutePath);
                    Assert.Contains("sess=s3ss", request.Headers["Cookie"]);
                }
                finally
                {
                    ApiLayerTests.ClearCookies();
                }
            }
        }

        [Theory]
        [InlineData(401, "{}", LoginErrorCode.Unauthorized)]
        [InlineData(200, "{\"id\":6,\"userType\":\"teacher\"}", LoginErrorCode.InvalidAccountType)]
        [InlineData(200, "{\"id\":6,\"userType\":\"student\",\"inBlackList\":true}", LoginErrorCode.AccountBlackListed)]
        public void A_refused_auto_login_gives_its_error_code(int status, string body, LoginErrorCode expected)
        {
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text(body, status)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var result = new TaskCompletionSource<LoginErrorCode>();
                new StudentSummaryAgent
                {
                    CompleteHandler = s => result.TrySetException(new Exception("signed in")),
                    ErrorHandler = e => result.TrySetResult(e)
                }.StartAgent();

                // MainWindow opens the login page on any error.
                Assert.Equal(expected, ApiLayerTests.Await(result));
            }
        }

        [Fact]
        public void A_login_on_another_device_sends_the_logout_message()
        {
            var recipient = new object();
            var logout = new TaskCompletionSource<LogoutMessage>();
            Messenger.Default.Register<LogoutMessage>(recipient, m => logout.TrySetResult(m));
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text("{\"kickout\":true,\"reason\":\"elsewhere\"}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                try
                {
                    KickoutCheckingAgent.Check();

                    Assert.False(ApiLayerTests.Await(logout).KeepUsernameAndPassword);
                    Assert.EndsWith("/multi-device/login-info", server.Requests.Single().Url.AbsolutePath);
                }
                finally
                {
                    Messenger.Default.Unregister(recipient);
                }
            }
        }

        [Fact]
        public void A_ten_digit_pincode_stores_the_episode_and_a_malformed_one_is_refused()
        {
            const string episode = "{\"id\":31,\"category\":\"tutor_tutorial_ke\"}";
            using (var server = new LocalHttpServer(request => request.Url.Query.Contains("pincode=0123456789")
                ? LocalHttpServer.Response.Text(episode)
                : LocalHttpServer.Response.Text("{\"message\":\"no such pincode\"}", 404)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                try
                {
                    var entered = Enter("0123456789");
                    Assert.IsType<NavigationMessage>(entered);
                    Assert.False(((NavigationMessage)entered).GoBack);
                    var exists = false;
                    Assert.Equal(episode, InterStorage.Get<string>(PincodeUnit.PincodeReceipt, ref exists));
                    Assert.True(exists);
                    Assert.Contains("/pincode", server.Requests.First().Url.AbsolutePath);

                    var refused = Assert.IsType<UnitErrorMessage>(Enter("01234x6789"));
                    Assert.Equal(TutorErrorCode.InvalidPincode, refused.ErrorCode);
                    Assert.Equal(HttpStatusCode.NotFound, refused.StatusCode);
                }
                finally
                {
                    ApiLayerTests.ClearCookies();
                }
            }
        }

        private static BaseMessage Enter(string pincode)
        {
            var result = new TaskCompletionSource<BaseMessage>();
            var manager = new PincodePageUnitManager
            {
                CompleteHandler = m => result.TrySetResult(m),
                ErrorHandler = m => result.TrySetResult(m)
            };
            manager.Enter(pincode);
            return ApiLayerTests.Await(result);
        }
    }
}
