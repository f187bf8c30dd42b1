/*
 * Runs one login step chosen in Enter from the args and extra flags. Each step runs as a Task that
 * reads a UserLoginVO from Context and queues an HTTP task, and the response handlers turn the
 * outcome into UnitErrorMessage or completion messages. The account-check path chains into the
 * login step when the check allows it, and login success saves the server time offset and cookies
 * before reporting. _task holds whichever Task was started last, and Leave disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tutor.Logic.Message;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.URL;
using System.Net;
using System.Net.Http.Headers;
using Tutor.Foundation.Crypt;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.json;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Foundation.Thread;
using Newtonsoft.Json.Linq;

namespace Tutor.Logic.Unit
{
    /// <summary>
    /// Runs one login step: send an SMS code, check a new account before logging in, or log in
    /// directly. Results arrive asynchronously through the HTTP task handlers.
    /// </summary>
    public class LoginUnit : BaseLogicUnit
    {
        /// <summary>
        /// Set by Enter and again by OnCheckComplete when it chains into login; it is null until
        /// Enter runs.
        /// </summary>
        private Task _task;

        /// <summary>
        /// Leave calls this, so leaving the unit disposes whichever Task is held at that moment.
        /// </summary>
        protected override void DisposeResource()
        {
            SafeDisposer<Task>.DisposeMe(_task);
        }

        public LoginUnit()
        {
            UnitId = UnitId.LoginUnit;
        }

        /// <summary>
        /// Chooses the step from two flags, and the SMS flag wins over isNew. For example, args
        /// true with extra null gives CheckAccount, args false with extra true gives StartSendSms,
        /// and args false with extra null gives StartLogin.
        /// </summary>
        public override void Enter(object args, object extra = null)
        {
            // args must be a boxed bool, or the cast throws. extra is treated as false when it is
            // null, so only an explicit true sends an SMS.
            var isNew = (bool)args;
            var sendSms = extra != null && (bool)extra;

            if (sendSms)
            {
                // Context is the payload passed to the task. Each step returns silently when
                // Context is not a UserLoginVO.
                _task = Task.Factory.StartNew(StartSendSms, Context);
            }
            else
            {
                if (isNew)
                {
                    _task = Task.Factory.StartNew(CheckAccount, Context);
                }
                else
                {
                    _task = Task.Factory.StartNew(StartLogin, Context);
                }
            }
        }

        /// <summary>
        /// Only the Task in _task is disposed here; the HTTP tasks queued by the steps are not held
        /// by this unit.
        /// </summary>
        public override void Leave(object args)
        {
            DisposeResource();
        }

        /// <summary>
        /// The phone is placed in the check URL as given, while StartSendSms and StartLogin send it
        /// RSA-encrypted and Base64-encoded in the body.
        /// </summary>
        private void CheckAccount(object info)
        {
            if (!(info is UserLoginVO))
            {
                return;
            }

            // The response-header handler keeps all set-cookie values so they can be passed on as
            // ExtraData.
            var task = new HttpGetTask(UrlFactory.FormatCheckAccountUrl(((UserLoginVO)info).Phone), HttpGetResponseType.String)
            {
                StartHandler = () => { },
                CompleteHandler = OnCheckComplete,
                ErrorHandler = OnCheckError,
                ResponseHeaderHandler = (headers) =>
                {
                    var cookieList = new List<string>();
                    // The key comparison ignores case, so "Set-Cookie" and "set-cookie" both
                    // match; only the first matching header entry is used.
                    var cooke = headers.FirstOrDefault(header => string.Compare(header.Key, "set-cookie", StringComparison.OrdinalIgnoreCase) == 0);

                    // When no set-cookie header exists, FirstOrDefault yields a default pair whose
                    // Value is null, so Value is checked before Any().
                    if (cooke.Value != null && cooke.Value.Any())
                    {
                        cookieList = cooke.Value.ToList();
                    }

                    return cookieList;
                }
            };

            // The response then arrives at OnCheckComplete, or at OnCheckError when the request
            // fails.
            ThreadPool.QueueOneTask(task);
        }

        private void StartSendSms(object info)
        {
            if (!(info is UserLoginVO))
            {
                return;
            }

            var user = (UserLoginVO)info;
            // The body holds only the encrypted phone. ResponseHeaderHandler is null, so no
            // cookies are collected from this request.
            var task = new HttpPostTask(UrlFactory.FormatVerifierUrl(), HttpPostRequestType.Json, null, PostResultType.String)
            {
                FormData = new Dictionary<string, string>
                {
                    { "phone", Convert.ToBase64String(Encrypt.EncryptStringWithRsa(user.Phone)) }
                },
                StartHandler = () => { },
                CompleteHandler = OnSendSmsComplete,
                ErrorHandler = OnSendSmsError,
                ResponseHeaderHandler = null
            };

            ThreadPool.QueueOneTask(task);
        }

        private void StartLogin(object info)
        {
            CommonLogger.Info(Formatter2, "logic", "login");
            if (!(info is UserLoginVO))
            {
                return;
            }

            var user = (UserLoginVO)info;

            // IsNullOrWhiteSpace treats whitespace-only values as absent. For example, a Password
            // of "  " adds no password field to the request.
            var hasPassword = !string.IsNullOrWhiteSpace(user.Password);
            var hasVerification = !string.IsNullOrWhiteSpace(user.Verification);
            var hasToken = !string.IsNullOrWhiteSpace(user.Token);

            // autoRegister is false, so this request only signs in existing accounts.
            var data = new Dictionary<string, string>
            {
                { "phone", Convert.ToBase64String(Foundation.Crypt.Encrypt.EncryptStringWithRsa(user.Phone)) },
                { "autoRegister", "false"},
                { "persistent", "true"}
            };
            // Each credential is added only when it is non-blank, so the server chooses the login
            // method from whichever fields are present.
            if (hasPassword)
            {
                data.Add("password", Convert.ToBase64String(Foundation.Crypt.Encrypt.EncryptStringWithRsa(user.Password)));
            }

            if (hasVerification)
            {
                data.Add("verification", Convert.ToBase64String(Foundation.Crypt.Encrypt.EncryptStringWithRsa(user.Verification)));
            }

            if (hasToken)
            {
                data.Add("token", Convert.ToBase64String(Foundation.Crypt.Encrypt.EncryptStringWithRsa(user.Token)));
            }

            // This header handler matches the one in CheckAccount. OnLoginComplete reads the
            // returned list back from ExtraData and saves it.
            var task = new HttpPostTask(UrlFactory.FormatLoginUrl(), HttpPostRequestType.Json, null, PostResultType.String)
            {
                FormData = data,
                StartHandler = () => { },
                CompleteHandler = OnLoginComplete,
                ErrorHandler = OnLoginError,
                ResponseHeaderHandler = (headers) =>
                {
                    var cookieList = new List<string>();
                    var cooke = headers.FirstOrDefault(header => string.Compare(header.Key, "set-cookie", StringComparison.OrdinalIgnoreCase) == 0);

                    if (cooke.Value != null && cooke.Value.Any())
                    {
                        cookieList = cooke.Value.ToList();
                    }

                    return cookieList;
                }
            };

            ThreadPool.QueueOneTask(task);
        }

        /// <summary>
        /// Compares the body's status fields, not the HTTP status code. Both the status and
        /// businessStatus keys must be present for the ToString calls to succeed. Traced cases:
        /// status "412" with businessStatus "3" gives InvalidUser, status "412" with businessStatus
        /// "1" starts login, status "403" gives LoginFailed with Forbidden, and status "200" starts
        /// login.
        /// </summary>
        private void OnCheckComplete(BaseMessage message)
        {
            // status and businessStatus are compared as strings taken from the response body, not
            // as the HTTP status code.
            const string RESPONSE_412 = "412";
            const string STATUS_INVALID_USER = "3";
            const string RESPONSE_403 = "403";

            var httpMessage = message as HttpMessage;
            // Response is turned into a string and parsed as a JSON object, so a body that is not
            // an object fails the cast.
            var ret = (JObject)Foundation.json.JsonHelper.StringToObject(httpMessage.Response.ToString());
            var status = ret["status"].ToString();
            var businessStatus = ret["businessStatus"].ToString();

            // A 412 status continues to login unless businessStatus marks the user as invalid. Any
            // status other than 412 or 403 also continues to login.
            if (status == RESPONSE_412)
            {
                if (businessStatus == STATUS_INVALID_USER)
                {
                    ErrorHandler?.Invoke(new UnitErrorMessage
                    {
                        ErrorCode = TutorErrorCode.InvalidUser,
                        StatusCode = httpMessage.StatusCode,
                        UnitId = UnitId
                    });

                    return;
                }

                // This starts a new login task and overwrites _task, so Dispose only sees the
                // latest task.
                _task = Task.Factory.StartNew(StartLogin, Context);
            }
            else if (status == RESPONSE_403)
            {
                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    ErrorCode = TutorErrorCode.LoginFailed,
                    StatusCode = HttpStatusCode.Forbidden,
                    UnitId = UnitId
                });
            }
            else
            {
                _task = Task.Factory.StartNew(StartLogin, Context);
            }
        }

        /// <summary>
        /// Any failure of the account-check request is reported as UnRegistered. Unlike the login
        /// and SMS error handlers, it does not check connectivity first.
        /// </summary>
        private void OnCheckError(BaseMessage message)
        {
            var httpMessage = message as HttpMessage;

            ErrorHandler?.Invoke(new UnitErrorMessage
            {
                ErrorCode = TutorErrorCode.UnRegistered,
                StatusCode = httpMessage.StatusCode,
                UnitId = UnitId
            });
        }

        /// <summary>
        /// Only ErrorHandler is raised here. A failed login request produces no completion message.
        /// </summary>
        private void OnLoginError(BaseMessage message)
        {
            var httpMessage = message as HttpMessage;

            // The failure is reported as no internet access when there is no connectivity,
            // otherwise as a login failure.
            if (!DeviceUtil.InternetConnected())
            {
                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    ErrorCode = TutorErrorCode.NoInternetAccess,
                    UnitId = UnitId
                });
            }
            else
            {
                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    ErrorCode = TutorErrorCode.LoginFailed,
                    StatusCode = httpMessage.StatusCode,
                    UnitId = UnitId
                });
            }
        }

        /// <summary>
        /// Sets UnitId on the incoming message before anything else. It then maps each HTTP status
        /// to one outcome: 200 is success, 401 is Unauthorized, 403 is Throttled with
        /// LoginThrottled, 404 is UnRegistered, 408 is SmsCodeExpired, 412 is PasswordNotSet, and
        /// any other status is LoginFailed. Here 403 means throttling, while a body status of "403"
        /// in OnCheckComplete means LoginFailed.
        /// </summary>
        private void OnLoginComplete(BaseMessage message)
        {
            message.UnitId = UnitId;
            var httpMessage = message as HttpMessage;
            if (httpMessage.StatusCode == HttpStatusCode.OK)
            {
                // take server's time as local time
                if (httpMessage.DateTime != null)
                {
                    // The offset is updated only when the response carried a date; otherwise the
                    // previous offset stays in place.
                    TimeManager.SetDateTimeOffset(httpMessage.DateTime.Value);
                }

                // Cookies are saved before completion is reported, so later requests such as the
                // student summary can send them.
                ExtraHttpHandler.SaveCookie(httpMessage.ExtraData as List<string>);

                // The body is deserialized as a UserAccountVO and sent as the Content of a
                // NavigationMessage with GoBack set to false.
                var ret = JsonHelper.StringToObject<UserAccountVO>(httpMessage.Response.ToString());
                CompleteHandler?.Invoke(new NavigationMessage
                {
                    StatusCode = httpMessage.StatusCode,
                    GoBack = false,
                    UnitId = this.UnitId,
                    Content = ret
                });
            }
            else if (httpMessage.StatusCode == HttpStatusCode.Unauthorized)
            {
                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    ErrorCode = TutorErrorCode.Unauthorized,
                    StatusCode = httpMessage.StatusCode,
                    UnitId = UnitId
                });
            }
            else if (httpMessage.StatusCode == HttpStatusCode.Forbidden)
            {
                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    ErrorCode = TutorErrorCode.Throttled,
                    StatusCode = httpMessage.StatusCode,
                    UnitId = UnitId,
                    Data = ThrottleType.LoginThrottled
                });
            }
            else if (httpMessage.StatusCode == HttpStatusCode.NotFound)
            {
                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    ErrorCode = TutorErrorCode.UnRegistered,
                    StatusCode = httpMessage.StatusCode,
                    UnitId = UnitId
                });
            }
            else if (httpMessage.StatusCode == HttpStatusCode.RequestTimeout)
            {
                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    ErrorCode = TutorErrorCode.SmsCodeExpired,
                    StatusCode = httpMessage.StatusCode,
                    UnitId = UnitId
                });
            }
            else if (httpMessage.StatusCode == HttpStatusCode.PreconditionFailed)
            {
                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    ErrorCode = TutorErrorCode.PasswordNotSet,
                    StatusCode = httpMessage.StatusCode,
                    UnitId = UnitId
                });
            }
            else
            {
                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    ErrorCode = TutorErrorCode.LoginFailed,
                    StatusCode = httpMessage.StatusCode,
                    UnitId = UnitId
                });
            }
        }

        /// <summary>
        /// Maps each status to one outcome: 400 is InvalidUserName, 403 is Throttled with
        /// SmsCodeThrottled, 200 is success, and any other status is ServerError. The
        /// SmsCodeMessage sent with each outcome carries only Success and has no UnitId set.
        /// </summary>
        private void OnSendSmsComplete(BaseMessage message)
        {
            var httpMessage = message as HttpMessage;

            // Every failed SMS outcome raises ErrorHandler and also sends a completion with
            // Success false, so the UI always gets an SMS result.
            if (httpMessage.StatusCode == HttpStatusCode.BadRequest)
            {
                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    ErrorCode = TutorErrorCode.InvalidUserName,
                    StatusCode = httpMessage.StatusCode,
                    UnitId = UnitId
                });

                CompleteHandler?.Invoke(new SmsCodeMessage
                {
                    Success = false
                });
            }
            else if (httpMessage.StatusCode == HttpStatusCode.Forbidden)
            {
                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    ErrorCode = TutorErrorCode.Throttled,
                    StatusCode = httpMessage.StatusCode,
                    UnitId = UnitId,
                    Data = ThrottleType.SmsCodeThrottled
                });

                CompleteHandler?.Invoke(new SmsCodeMessage
                {
                    Success = false
                });
            }
            else if (httpMessage.StatusCode == HttpStatusCode.OK)
            {
                CompleteHandler?.Invoke(new SmsCodeMessage
                {
                    Success = true
                });
            }
            else
            {
                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    ErrorCode = TutorErrorCode.ServerError,
                    StatusCode = httpMessage.StatusCode,
                    UnitId = UnitId
                });

                CompleteHandler?.Invoke(new SmsCodeMessage
                {
                    Success = false
                });
            }
        }

        /// <summary>
        /// Sends the error first, then a failed SmsCodeMessage in both branches. The
        /// no-connectivity error carries no StatusCode.
        /// </summary>
        private void OnSendSmsError(BaseMessage message)
        {
            var httpMessage = message as HttpMessage;

            if (!DeviceUtil.InternetConnected())
            {
                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    ErrorCode = TutorErrorCode.NoInternetAccess,
                    UnitId = UnitId
                });
            }
            else
            {
                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    ErrorCode = TutorErrorCode.Undefined,
                    StatusCode = httpMessage.StatusCode,
                    UnitId = UnitId
                });
            }

            CompleteHandler?.Invoke(new SmsCodeMessage
            {
                Success = false
            });
        }
    }
}
