/*
 * Drives the student program's start-up agents, login and PIN-code view models against a
 * LocalHttpServer set as the process's HTTP proxy, and checks what each one reports through its
 * handlers or Messenger messages and which requests reach the server. To wait for a handler's
 * result, each test turns it into a TaskCompletionSource and blocks with ApiLayerTests.Await, or
 * polls the recorded requests with WaitForRequests. Stored cookies, Messenger.Default
 * registrations and the TimeManager clock are process-wide, so tests clear cookies, unregister
 * recipients and reset the clock in finally blocks. The class shares an xUnit collection, so it
 * never runs in parallel with other tests of that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Student.Logic.Unit;
using Tutor.Student.Logic.UnitManager;
using Tutor.Tests.Logic.Api;
using Tutor.Tests.Support;
using Xunit;

namespace Tutor.Tests.Student
{
    /// <summary>The program's start, sign-in and sign-out, the start-up guards and the older PIN-code entry against the local server.</summary>
    [Collection("Local HTTP server as system proxy")]
    public class StartTests
    {
        /// <summary>
        /// A cookie saved through CookieManager before the agent starts must ride in the summary
        /// request, and the server's reply of a tutee with id 5 must come back parsed.
        /// </summary>
        [Fact]
        public void A_saved_cookie_signs_in_and_gives_the_user_type()
        {
            // Clearing first keeps a cookie left by another test from standing in for the one
            // saved below.
            ApiLayerTests.ClearCookies();
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text("{\"id\":5,\"userType\":\"tutee\",\"nickname\":\"Li\"}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                try
                {
                    // The server answers every path with the same body, so what is checked is the
                    // request's path and that this saved session value is in its Cookie header.
                    CookieManager.SaveCookie(new[] { "sess=s3ss; Domain=.edu-online.example; Path=/" });

                    // TrySetResult and TrySetException let whichever handler fires first decide
                    // the outcome; a later call does nothing.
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
                    // Single also fails if the agent made more than one request.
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

        /// <summary>
        /// Each row pairs a server reply with the code the agent's ErrorHandler must give: a 401, a
        /// signed-in account of type teacher, and a student with inBlackList set.
        /// </summary>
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
                    // A call to CompleteHandler fails the test, since every row must be refused.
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
            // A fresh object serves as the registration token, so the finally block removes only
            // this handler from the shared messenger.
            var recipient = new object();
            var logout = new TaskCompletionSource<LogoutMessage>();
            Messenger.Default.Register<LogoutMessage>(recipient, m => logout.TrySetResult(m));
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text("{\"kickout\":true,\"reason\":\"elsewhere\"}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                try
                {
                    // The server replies kickout true for any path; the LogoutMessage must then
                    // ask not to keep the stored user name and password.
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

        /// <summary>
        /// Three runs of LoginCommand: a blank user name, then a valid phone with the verification
        /// login way, both refused before any request, and last the password way, which must post
        /// the login form and then call the logged-in path.
        /// </summary>
        [Fact]
        public void The_login_command_signs_in_with_encrypted_fields_and_keeps_the_cookie_after_refusing_empty_input_unasked()
        {
            ApiLayerTests.ClearCookies();
            // Every path gets the same account body; only the login path also sets the persistent
            // cookie, which the follow-up request must then carry.
            using (var server = new LocalHttpServer(request =>
            {
                var response = LocalHttpServer.Response.Text("{\"id\":5,\"phone\":\"13800000000\"}");
                if (request.Url.AbsolutePath.EndsWith("/accounts/win/login"))
                {
                    response.SetCookies.Add("persistent=p3rs; Domain=.edu-online.example; Path=/");
                }
                return response;
            }))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var errors = new List<LoginErrorCode>();
                // Nullable, so Assert.False below fails unless CheckInputHandler actually ran.
                bool? verificationGiven = null;
                var account = new TaskCompletionSource<UserAccountVo>();
                // As LoginPage creates it.
                var model = new LoginViewModel
                {
                    UserName = " ",
                    UserPassword = "secret1",
                    LoginErrorHandler = (code, _) => errors.Add(code),
                    CheckInputHandler = (phone, password, verification) => verificationGiven = verification,
                    LoginSuccessHandler = a => account.TrySetResult(a)
                };
                try
                {
                    model.LoginCommand.Execute(null);
                    model.UserName = "13800000000";
                    model.LoginWay = LoginWays.Verification;
                    model.LoginCommand.Execute(null);

                    // The blank name gives exactly one UserNameIsEmpty and the verification-way
                    // attempt adds no error code; the last value passed to CheckInputHandler as
                    // its third argument is false, and the server saw nothing.
                    Assert.Equal(new[] { LoginErrorCode.UserNameIsEmpty }, errors.ToArray());
                    Assert.False(verificationGiven);
                    Assert.Empty(server.Requests);

                    model.LoginWay = LoginWays.Password;
                    model.LoginCommand.Execute(null);

                    Assert.Equal(5, ApiLayerTests.Await(account).Id);
                    // The cookie from the login response's Set-Cookie must already be stored once
                    // LoginSuccessHandler has fired.
                    Assert.Equal("p3rs", CookieManager.GetCookieValue("persistent", ".edu-online.example"));
                    // The logged-in request may still be in flight when the account result
                    // arrives, so this polls until both requests are recorded.
                    var requests = WaitForRequests(server, 2);
                    var login = requests[0];
                    Assert.Equal("POST", login.Method);
                    Assert.EndsWith("/accounts/win/login", login.Url.AbsolutePath);
                    // Splits the urlencoded body into names and decoded values, e.g.
                    // persistent=true gives persistent mapped to true; decoding after the split
                    // keeps encoded characters inside a value whole.
                    var form = login.BodyText.Split('&').Select(p => p.Split('='))
                        .ToDictionary(p => p[0], p => WebUtility.UrlDecode(p[1]));
                    Assert.Equal("true", form["persistent"]);
                    foreach (var key in new[] { "phone", "password" })
                    {
                        // RSA-1024 with PKCS#1 padding gives 128 bytes of cipher text, in base64.
                        Assert.Equal(128, Convert.FromBase64String(form[key]).Length);
                    }
                    // Neither the phone number nor the password may appear in plain text anywhere
                    // in the body.
                    Assert.DoesNotContain("13800000000", login.BodyText);
                    Assert.DoesNotContain("secret1", login.BodyText);
                    // The second request shows the stored persistent cookie is sent on later
                    // calls.
                    Assert.EndsWith("/tutor-student-app/win/logged-in", requests[1].Url.AbsolutePath);
                    Assert.Contains("persistent=p3rs", requests[1].Headers["Cookie"]);
                }
                finally
                {
                    model.Cleanup();
                    ApiLayerTests.ClearCookies();
                }
            }
        }

        [Fact]
        public void Old_windows_are_told_support_ends_only_from_the_end_date_of_the_clock_the_server_set()
        {
            // Sets the shared clock to now, runs the agent and returns what it reported;
            // ended.Value throws if the handler has not run when StartAgent returns, so this
            // relies on a synchronous report.
            bool Check(DateTime now)
            {
                TimeManager.SetDateTimeOffset(now);
                bool? ended = null;
                new SupportXPCheckAgent { SupportXPCheckHandler = e => ended = e }.StartAgent();
                return ended.Value;
            }

            try
            {
                // One day before StopSupportingDate must give false and one day after must give
                // true.
                Assert.False(Check(SupportXPCheckAgent.StopSupportingDate.AddDays(-1)));
                Assert.True(Check(SupportXPCheckAgent.StopSupportingDate.AddDays(1)));
            }
            finally
            {
                // Puts the shared clock back to the current Unix time in milliseconds so later
                // tests are not left on the shifted date.
                TimeManager.SetTimeOffset(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            }
        }

        [Fact]
        public void The_pincode_command_refuses_a_malformed_code_unasked_and_stores_the_episode_of_a_good_one()
        {
            // The server answers every request with this episode, and these exact characters must
            // end up stored under PincodeReceipt.
            const string episode = "{\"id\":31,\"category\":\"tutor_tutorial_ke\"}";
            var recipient = new object();
            var refused = new List<UnitErrorMessage>();
            Messenger.Default.Register<UnitErrorMessage>(recipient, refused.Add);
            // Erasing first keeps a receipt from an earlier run from ending the polling loop below
            // at once.
            InterStorage.Erase(PincodeUnit.PincodeReceipt);
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text(episode)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                // As PincodePage creates it (the class is internal to the program).
                var model = Activator.CreateInstance(typeof(PincodeDataTranslator).Assembly.GetType("Tutor.Student.MVVM.ViewModel.PincodePageViewModel"), true);
                // The command and IsRootEnabled are read by reflection because the view model type
                // cannot be named from the test assembly.
                var check = (RelayCommand<string>)model.GetType().GetProperty("CheckPincodeCommand").GetValue(model);
                bool RootEnabled() => (bool)model.GetType().GetProperty("IsRootEnabled").GetValue(model);
                try
                {
                    // A letter inside the code, and a code of nine digits after trimming, are each
                    // refused with one PincodeFailed message, leave IsRootEnabled true and send no
                    // request.
                    check.Execute("01234x6789");
                    check.Execute(" 012345678");

                    Assert.Equal(new[] { TutorErrorCode.PincodeFailed, TutorErrorCode.PincodeFailed }, refused.Select(m => m.ErrorCode).ToArray());
                    Assert.True(RootEnabled());
                    Assert.Empty(server.Requests);

                    // Surrounding spaces are trimmed, as the query asserted below shows; the
                    // ten-digit code disables the root at once.
                    check.Execute(" 0123456789 ");
                    Assert.False(RootEnabled());
                    var deadline = DateTime.UtcNow.AddSeconds(20);
                    var exists = false;
                    string stored;
                    // Polls every 20 ms, for up to 20 seconds, until a value is stored.
                    while ((stored = InterStorage.Get<string>(PincodeUnit.PincodeReceipt, ref exists)) == null && DateTime.UtcNow < deadline)
                    {
                        Thread.Sleep(20);
                    }
                    Assert.Equal(episode, stored);
                    var request = server.Requests.Single();
                    Assert.Contains("/pincode", request.Url.AbsolutePath);
                    Assert.Contains("pincode=0123456789", request.Url.Query);
                }
                finally
                {
                    Messenger.Default.Unregister(recipient);
                    ((ICleanup)model).Cleanup();
                    ApiLayerTests.ClearCookies();
                }
            }
        }

        /// <summary>
        /// Polls every 20 ms until at least count requests are recorded or 20 seconds pass, then
        /// returns a snapshot; a short list is left for the caller's assertions to catch.
        /// </summary>
        private static List<LocalHttpServer.Request> WaitForRequests(LocalHttpServer server, int count)
        {
            var deadline = DateTime.UtcNow.AddSeconds(20);
            while (server.Requests.Count < count && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(20);
            }
            return server.Requests.ToList();
        }
    }
}
