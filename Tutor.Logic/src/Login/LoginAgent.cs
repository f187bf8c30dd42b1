/*
 * Logs a user in by phone, optionally after an account check, and reports the outcome through
 * CompleteHandler, or through ErrorHandler plus the ErrorCode property. The public StartLoginAsync
 * either goes straight to the login request or runs CheckAccountAsync, which decides from the
 * check's status whether to continue. The login request sends the encrypted phone and whichever of
 * password, SMS code and token are present, then marks the session as logged in. Failures become
 * LoginErrorCode values, and network-type exceptions become NoInternetAccess.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Tutor.Foundation.Enum;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Logic.Agent;
using Tutor.Logic.ViewModel;
using Newtonsoft.Json;

namespace Tutor.Logic.Login
{
    public class LoginAgent : BaseAgent
    {
        #region members

        private readonly UserLoginVo _userLoginVo;
        /// <summary>
        /// Each error branch invokes ErrorHandler before setting ErrorCode, so inside the handler
        /// the property still holds the previous code; rely on the argument.
        /// </summary>
        public Action<LoginErrorCode> ErrorHandler { get; set; }
        public Action<UserAccountVo> CompleteHandler { get; set; }
        /// <summary>
        /// Holds the last reported error. Nothing here resets it when a new attempt starts.
        /// </summary>
        public LoginErrorCode ErrorCode { get; set; }

        #endregion

        #region constructors

        public LoginAgent(UserLoginVo userLoginVo)
        {
            _userLoginVo = userLoginVo;
        }

        public async Task<UserAccountVo> StartLoginAsync(bool needCheckAccount)
        {
           // With the check, failures of the login request are caught inside CheckAccountAsync and
           // come back as null. Without it, they propagate to the caller.
           return  needCheckAccount ? await CheckAccountAsync() : await StartLoginAsync();
        }

        #endregion

        #region methods

        private async Task<UserAccountVo> CheckAccountAsync()
        {
            var api = new CheckAccountApi(_userLoginVo.Phone);
            var loginStarted = false;
            try
            {
                var result = await api.CheckAccountAsync();
                // 412 with BusinessStatus 3 is the only status that stops as InvalidUser; any
                // other 412, and 200, continue to the login request. 403 becomes UnknownError and
                // every other status ServerError, and all of these return null.
                if (result.Status == 412)
                {
                    if (result.BusinessStatus == 3)
                    {
                        ErrorHandler?.Invoke(LoginErrorCode.InvalidUser);
                        ErrorCode = LoginErrorCode.InvalidUser;
                    }
                    else
                    {
                        loginStarted = true;
                        return await StartLoginAsync();
                    }
                }
                else if (result.Status == 200)
                {
                    loginStarted = true;
                    return await StartLoginAsync();
                }
                else if (result.Status == 403)
                {
                    ErrorHandler?.Invoke(LoginErrorCode.UnknownError);
                    ErrorCode = LoginErrorCode.UnknownError;
                }
                else
                {
                    ErrorHandler?.Invoke(LoginErrorCode.ServerError);
                    ErrorCode = LoginErrorCode.ServerError;
                }
            }
            catch (Exception exception)
            {
                // This also catches exceptions rethrown by StartLoginAsync. OnLoginError has
                // already reported those, so only failures before the login request are
                // classified here.
                if (!loginStarted)
                {
                    OnLoginNonHttpError(exception);
                }
            }
            return null;
        }

        private async Task<UserAccountVo> StartLoginAsync()
        {
            // Each credential is sent only when non-blank, and any mix may be sent. For example, a
            // password alone gives the keys phone, autoRegister, persistent and password.
            var requirePwd = !string.IsNullOrWhiteSpace(_userLoginVo.Password);
            var requireSmsCode = !string.IsNullOrWhiteSpace(_userLoginVo.Verification);
            var requireToken = !string.IsNullOrWhiteSpace(_userLoginVo.Token);
            // Every value except the two fixed flags is passed through LoginCrypter.Encrypt.
            var dict = new Dictionary<string, string>
                             {
                                 { "phone", LoginCrypter.Encrypt(_userLoginVo.Phone) },
                                 {"autoRegister","false"},
                                 {"persistent","true"},
                             };

            if (requirePwd)
            {
                dict.Add("password", LoginCrypter.Encrypt(_userLoginVo.Password));
            }

            if (requireSmsCode)
            {
                dict.Add("verification", LoginCrypter.Encrypt(_userLoginVo.Verification));
            }
            if (requireToken)
            {
                dict.Add("token", LoginCrypter.Encrypt(_userLoginVo.Token));
            }

            var loginApi = new LoginApi
                               {
                                   Parameters = dict
                               };
            UserAccountVo account;

            try
            {
                // The completion step sits in the same try, so a failed SetLoggedApi post is
                // handled like a failed login and CompleteHandler is not called.
                account = await loginApi.RequestLoginAsync();
                await OnLoginCompleteAsync(account);
            }
            catch (HttpRequestException e)
            {
                // The status is read from the exception's Data. If it is missing or not an
                // HttpStatusCode, it falls back to GatewayTimeout, which OnLoginError does not map
                // and passes to OnLoginNonHttpError.
                var code = e.Data["httpCode"] as HttpStatusCode?;
                OnLoginError(code ?? HttpStatusCode.GatewayTimeout, e);
                // After reporting, the exception is rethrown so the caller still sees it.
                throw;
            }
            catch (Exception e)
            {
                OnLoginError(HttpStatusCode.GatewayTimeout, e);
                throw;
            }
            return account;
        }

        /// <summary>
        /// Maps the known login statuses to error codes. Any other status is classified from the
        /// exception instead.
        /// </summary>
        private void OnLoginError(HttpStatusCode code, Exception exception)
        {
            // User account or password is wrong
            if (code == HttpStatusCode.Unauthorized)
            {
                ErrorHandler?.Invoke(LoginErrorCode.Unauthorized);
                ErrorCode = LoginErrorCode.Unauthorized;
            }
            // The account has been overused
            else if (code == HttpStatusCode.Forbidden)
            {
                ErrorHandler?.Invoke(LoginErrorCode.Throttled);
                ErrorCode = LoginErrorCode.Throttled;
            }
            // Account not found
            else if (code == HttpStatusCode.NotFound)
            {
                ErrorHandler?.Invoke(LoginErrorCode.UnRegistered);
                ErrorCode = LoginErrorCode.UnRegistered;
            }
            //Sms code is invalid
            else if (code == HttpStatusCode.RequestTimeout)
            {
                ErrorHandler?.Invoke(LoginErrorCode.SmsCodeExpired);
                ErrorCode = LoginErrorCode.SmsCodeExpired;
            }
            //The password of this account is not set
            else if (code == HttpStatusCode.PreconditionFailed)
            {
                ErrorHandler?.Invoke(LoginErrorCode.PasswordNotSet);
                ErrorCode = LoginErrorCode.PasswordNotSet;
            }
            else
            {
                OnLoginNonHttpError(exception);
            }
        }

        /// <summary>
        /// CompleteHandler runs only after the SetLoggedApi post, sent with a null body, has
        /// finished without throwing.
        /// </summary>
        private async Task OnLoginCompleteAsync(UserAccountVo account)
        {
            var packetGroupApi = new SetLoggedApi();
            await packetGroupApi.PostAsync(null);
            CompleteHandler?.Invoke(account);
        }

        private void OnLoginNonHttpError(Exception exception)
        {
            // Classifies by the innermost exception. WebException, SocketException or curl
            // failures become NoInternetAccess; anything else, or no innermost exception at all,
            // becomes UnknownError.
            if (exception.GetInnermostException() != null)
            {
                exception = exception.GetInnermostException();
                if (exception.IsNonHttpException())
                {
                    ErrorHandler?.Invoke(LoginErrorCode.NoInternetAccess);
                    ErrorCode = LoginErrorCode.NoInternetAccess;
                }
                else
                {
                    ErrorHandler?.Invoke(LoginErrorCode.UnknownError);
                    ErrorCode = LoginErrorCode.UnknownError;
                }
            }
            else
            {
                ErrorHandler?.Invoke(LoginErrorCode.UnknownError);
                ErrorCode = LoginErrorCode.UnknownError;
            }
        }

        /// <summary>
        /// Empty: the agent does nothing until StartLoginAsync is called.
        /// </summary>
        public override void StartAgent()
        {
        }

        #endregion
    }
}
