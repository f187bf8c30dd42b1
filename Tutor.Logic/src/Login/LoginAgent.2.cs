/*
 * Logs a user in by phone through callback-based requests, optionally after an account check, and
 * reports the outcome through CompleteHandler, or through ErrorHandler together with the ErrorCode
 * property. The public StartLogin either runs the check or calls the private StartLogin directly.
 * The check leads on to that private login request when it succeeds or returns a tolerated 412.
 * Both requests are added to the agent's cleanup list before they start. Every failure path ends
 * in OnError, which turns an HTTP status, a JSON status or the innermost exception into a
 * LoginErrorCode.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Tutor.Foundation.Json;
using Tutor.Logic.Agent;
using Tutor.Logic.API;
using Tutor.Logic.API.Base;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;



namespace Tutor.Logic.Login
{
    public class LoginAgent : BaseAgent
    {
        /// <summary>
        /// Holds the phone and the optional password, SMS code and token, and is read again each
        /// time a request is built.
        /// </summary>
        private readonly UserLoginVo _userLoginVo;

        public Action<LoginErrorCode> ErrorHandler { get; set; }
        public Action<UserAccountVo> CompleteHandler { get; set; }
        /// <summary>
        /// Holds the last reported error; OnError sets it before invoking ErrorHandler, and nothing
        /// here resets it.
        /// </summary>
        public LoginErrorCode ErrorCode { get; set; }

        public LoginAgent(UserLoginVo userLoginVo)
        {
            _userLoginVo = userLoginVo;
        }

        /// <summary>
        /// Starts the login, optionally checking the account first
        /// </summary>
        public void StartLogin(bool needsCheckAccount)
        {
            if (needsCheckAccount)
                CheckAccount();
            else
                StartLogin();
        }

        void CheckAccount()
        {
            var checkAccountApi = new CheckAccountApi(_userLoginVo.Phone)
            {
                CompleteHandler = OnCheckComplete,
                ErrorHandler = OnCheckError
            };

            AddToCleanupList(checkAccountApi);
            checkAccountApi.StartRequest();
        }

        private void OnCheckComplete(object obj)
        {
            StartLogin();
        }

        private void OnCheckError(HttpMessage message)
        {
            // A zero status code is not classified from the response body but from the innermost
            // exception.
            if (message.StatusCode != 0)
            {
                // The response is parsed as JSON, and its own status field, not the HTTP code,
                // picks the branch.
                var jObject = Tutor.Foundation.Json.JsonHelper.StringToObject(message.Response.ToString());
                var status = jObject["status"].ToString();

                if (status == "412")
                {
                    var businessStatus = jObject["businessStatus"]?.ToString();
                    // A 412 goes on to the login request only when businessStatus is present and
                    // is not 3; for example, 5 logs in, while 3 or a missing field reports
                    // InvalidUser.
                    if (businessStatus != null && businessStatus != "3")
                    {
                        StartLogin();

                        return;
                    }

                    OnError(LoginErrorCode.InvalidUser);
                }
                else if (status == "403")
                    OnError(LoginErrorCode.UnknownError);
                else
                    OnError(LoginErrorCode.ServerError);
            }
            else
                OnLoginNonHttpError(message);
        }

        void StartLogin()
        {
            // Each credential is added only when non-blank, so a password alone gives the keys
            // phone, autoRegister, persistent and password; every value except the two fixed flags
            // is encrypted.
            var needCheckPassword = !string.IsNullOrWhiteSpace(_userLoginVo.Password);
            var needCheckVerification = !string.IsNullOrWhiteSpace(_userLoginVo.Verification);
            var needCheckToken = !string.IsNullOrWhiteSpace(_userLoginVo.Token);
            var parameters = new Dictionary<string, string>
            {
                {"phone", LoginCrypter.Encrypt(_userLoginVo.Phone)},
                {"autoRegister", "false"},
                {"persistent", "true"},
            };

            if (needCheckPassword)
                parameters.Add("password", LoginCrypter.Encrypt(_userLoginVo.Password));

            if (needCheckVerification)
                parameters.Add("verification", LoginCrypter.Encrypt(_userLoginVo.Verification));

            if (needCheckToken)
                parameters.Add("token", LoginCrypter.Encrypt(_userLoginVo.Token));

            var loginAPi = new LoginApi
            {
                Parameters = parameters,
                CompleteHandler = OnLoginComplete,
                ErrorHandler = OnLoginError,
            };

            AddToCleanupList(loginAPi);
            loginAPi.StartPost();
        }

        private void OnLoginError(BaseMessage message)
        {
            // Statuses 401, 403, 404, 408 and 412 map to their own codes; any other status is
            // classified from the innermost exception.
            var httpErrorMessage = message as HttpMessage;

            if (httpErrorMessage.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                OnError(LoginErrorCode.Unauthorized);
            else if (httpErrorMessage.StatusCode == System.Net.HttpStatusCode.Forbidden)
                OnError(LoginErrorCode.Throttled);
            else if (httpErrorMessage.StatusCode == System.Net.HttpStatusCode.NotFound)
                OnError(LoginErrorCode.UnRegistered);
            else if (httpErrorMessage.StatusCode == System.Net.HttpStatusCode.RequestTimeout)
                OnError(LoginErrorCode.SmsCodeExpired);
            else if (httpErrorMessage.StatusCode == System.Net.HttpStatusCode.PreconditionFailed)
                OnError(LoginErrorCode.PasswordNotSet);
            else
                OnLoginNonHttpError(httpErrorMessage);
        }

        void OnLoginComplete(UserAccountVo account)
        {
            // The SetLoggedApi post gets no handlers and is not added to the cleanup list, and
            // CompleteHandler runs right after that post is started.
            new SetLoggedApi().StartPost();
            CompleteHandler?.Invoke(account);
        }

        void OnLoginNonHttpError(HttpMessage message)
        {
            if (message.InnermostException != null)
            {
                // A network-type innermost exception becomes NoInternetAccess; any other
                // exception, or none at all, becomes UnknownError.
                if (message.InnermostException.IsNonHttpException())
                    OnError(LoginErrorCode.NoInternetAccess);
                else
                    OnError(LoginErrorCode.UnknownError);
            }
            else
                OnError(LoginErrorCode.UnknownError);
        }

        private void OnError(LoginErrorCode errorCode)
        {
            ErrorCode = errorCode;
            ErrorHandler?.Invoke(errorCode);
        }

        /// <summary>
        /// Empty: nothing happens until StartLogin is called.
        /// </summary>
        public override void StartAgent()
        {
        }
    }
}
