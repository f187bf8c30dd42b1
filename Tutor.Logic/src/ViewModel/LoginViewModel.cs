/*
 * Drives the login screen. It validates the phone number and the credential for the chosen login
 * way, then either starts a login agent or sends an SMS code request whose phone field is
 * RSA-encrypted and Base64-encoded. Outcomes reach the view through the handler delegates. A
 * successful SMS send starts a 60-second countdown on a thread-pool thread before the send button
 * is clickable again. Cleanup marks the view model disposed, which stops that countdown, and
 * through the base class it also cleans up login agents that are still running.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.API;
using Tutor.Logic.API.Base;
using Tutor.Logic.Login;
using Tutor.Logic.Message;
using Base64 = Tutor.Foundation.Util.Base64;

namespace Tutor.Logic.ViewModel
{
    /// <summary>
    /// Turns a string into UTF-8 bytes, encrypts them through OpenSSL with the embedded RSA public
    /// key and PKCS#1 padding, and returns the cipher bytes as Base64 text.
    /// </summary>
    internal static class LoginCrypter
    {
        private const string PublicKey = "-----BEGIN PUBLIC KEY-----\nMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDSovT1\nrrwzrGoMCFb6z8e+5lzVdAD5o8krGIwdfxrVE2OnMijUZdkQk7etPJvZ2JO\nVXghthAGUUJkDUE8n2ZMNFKPjMrQJI49ewVzqWOKOvgU6Iu60Sn0xpeietP\n1wWXBkszdV1WfNBJUo2hhPDnIPMGzzdfLW5rMu+tczeUriJQIDAQAB\n-----END PUBLIC KEY-----\n";

        public static string Encrypt(string s)
        {
            return Base64.EncodeFromBytes(EncryptBytes(Encoding.UTF8.GetBytes(s)));
        }

        private static byte[] EncryptBytes(byte[] bytes)
        {
            byte[] cipherBytes = null;
            // The RSA object is disposed at the end of the using block, so each call loads the key
            // anew from the PEM text.
            using (var rsa = OpenSSL.Crypto.RSA.FromPublicKey(new OpenSSL.Core.BIO(PublicKey)))
            {
                cipherBytes = rsa.PublicEncrypt(bytes,
                    OpenSSL.Crypto.RSA.Padding.PKCS1);
            }

            return cipherBytes;
        }
    }

    public class LoginViewModel : TutorViewModelBase
    {
        private GalaSoft.MvvmLight.Command.RelayCommand _startLoginCommand;
        /// <summary>
        /// Seconds the SMS button stays disabled after a successful send; SmsButtonCountDown counts
        /// down from this value.
        /// </summary>
        private const int SendSmsIntervalInSecond = 60; 
        private const string EmailRegex = @"^([\\.a-zA-Z0-9_-])+@([a-zA-Z0-9_-])+((\\.[a-zA-Z0-9_-]{2,3}){1,2})$";
        private const string NicknameRegex = @"^([\u4e00-\u9fa5]|[a-zA-Z0-9_-])+$";
        private const string ChineseRegex = @"[\u4e00-\u9fa5]";
        /// <summary>
        /// Eleven digits starting with 1 and then 3 to 9; for example, 13812345678 matches but
        /// 12012345678 does not.
        /// </summary>
        private const string PhoneRegex = @"^1[3456789]\d{9}$";
        /// <summary>
        /// Any eleven digits starting with 1. IsUserNameValid uses it instead of PhoneRegex when
        /// BackDoorConfig.UsingBackDoorRegex is set, so 12012345678 passes under it.
        /// </summary>
        private const string BackDoorRegex = @"^1\d{10}$";
        private const string PasswordRegex = @"^(?![0-9]+$)(?![a-zA-Z]+$)[0-9A-Za-z]{6,}+$";
        private GalaSoft.MvvmLight.Command.RelayCommand _startSendSmsRelayCommand;
        private readonly ILoadingService _loadingService = null;

        /// <summary>
        /// Receives every validation and request failure along with its throttle category: login
        /// failures pass LoginThrottled and SMS failures pass SmsCodeThrottled.
        /// </summary>
        public Action<LoginErrorCode, ThrottleType> LoginErrorHandler { get; set; }

        public Action<UserAccountVo> LoginSuccessHandler { get; set; }

        /// <summary>
        /// Called by CheckInput with (user name valid, password valid, verification valid), where
        /// null marks a check that did not run.
        /// </summary>
        public Action<bool, bool?, bool?> CheckInputHandler { get; set; }

        /// <summary>
        /// Called with true after the SMS request completes and with false after it fails.
        /// </summary>
        public Action<bool> SendSmsCodeHandler { get; set; }

        public Visibility DebugComBoxVisibility { get; set; } = Visibility.Collapsed;

        public LoginViewModel(ILoadingService loadingService = null)
        {
            this._loadingService = loadingService;
            // Password is the initial login way.
            _loginWay = LoginWays.Password;
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set { Set(() => UserName, ref _userName, value); }
        }

        public string UserPassword { get; set; }

        public string Token { get; set; }

        public string Verification { get; set; }

        public bool NeedsCheckAccount { get; set; }

        private bool _sendSmsButtonClickable = true;
        private int? _countingDown;
        private bool _viewModelDisposed;
        private LoginWays _loginWay;

        public int? CountingDown
        {
            get { return _countingDown; }
            set { Set(() => CountingDown, ref _countingDown, value); }
        }


        public LoginWays LoginWay
        {
            get { return _loginWay; }
            set
            {
                // The three LoginWith properties are computed from LoginWay, so their change
                // notices are raised here by hand.
                _loginWay = value;
                RaisePropertyChanged(nameof(LoginWay));
                RaisePropertyChanged(nameof(LoginWithPassword));
                RaisePropertyChanged(nameof(LoginWithVerification));
                RaisePropertyChanged(nameof(LoginWithToken));
            }
        }

        public bool LoginWithPassword => LoginWay == LoginWays.Password;
        public bool LoginWithVerification => LoginWay == LoginWays.Verification;
        public bool LoginWithToken => LoginWay == LoginWays.Token;

        public bool SendSmsButtonClickable
        {
            get { return _sendSmsButtonClickable; }
            set { Set(() => SendSmsButtonClickable, ref _sendSmsButtonClickable, value); }
        }

        /// <summary>
        /// Created once and cached. Input is checked first. The request carries the phone number
        /// with Persistent set, plus the SMS code or the password depending on LoginWay; for Token
        /// it carries no credential.
        /// </summary>
        public RelayCommand LoginCommand => _startLoginCommand ?? (_startLoginCommand = new RelayCommand(() =>
        {
            if (!CheckInput()) return;

            CommonLogger.Info("Login PhoneNumber {0}", UserName);

            var userLoginVo = new UserLoginVo()
            {
                Phone = UserName,
                Persistent = true,
            };
            switch (LoginWay)
            {
                case LoginWays.Verification:
                    userLoginVo.Verification = Verification;
                    break;
                case LoginWays.Password:
                    userLoginVo.Password = this.UserPassword;
                    break;
                case LoginWays.Token:
                    break;
            }

            var agent = new LoginAgent(userLoginVo)
            {
                ErrorHandler = OnLoginAgentError,
                CompleteHandler = OnLoginAgentComplete,
            };

            // Loading is shown before the agent starts and is hidden by both OnLoginAgentComplete
            // and OnLoginAgentError.
            _loadingService?.ShowLoading();
            // Registering the agent means that Cleanup of this view model also cleans up a login
            // still in flight.
            AddToCleanupList(agent);
            agent.StartLogin(needsCheckAccount: NeedsCheckAccount);
        }));

        public RelayCommand SendSmsRelayCommand => _startSendSmsRelayCommand ?? (_startSendSmsRelayCommand = new RelayCommand(() =>
        {
            // Only the phone number is validated here, because no password or code is needed to
            // request a code.
            if (!CheckInput(checkPhoneOnly: true))
            {
                return;
            }
            // The button is disabled before the request so repeated clicks cannot send again; the
            // complete or error handler turns it back on.
            SendSmsButtonClickable = false;

            StartSendSms(new UserLoginVo()
            {
               Phone = UserName,
            });
        }));

        private void OnLoginAgentComplete(UserAccountVo account)
        {
            _loadingService?.HideLoading();
            LoginSuccessHandler?.Invoke(account);
        }

        private void OnLoginAgentError(LoginErrorCode errorCode)
        {
            _loadingService?.HideLoading();
            LoginErrorHandler?.Invoke(errorCode, ThrottleType.LoginThrottled); 
        }

        public override void Cleanup()
        {
            _viewModelDisposed = true;
            base.Cleanup();
        }

        private void SmsButtonCountDown(bool success)
        {
            if (success)
            {
                // The countdown runs on a pool thread so that Sleep does not block the UI.
                // Starting from 60, it shows 60, 59 … 1, one second apart, then clears to null and
                // re-enables the button. Cleanup ends it early by setting _viewModelDisposed.
                ThreadPool.QueueUserWorkItem(o =>
                {
                    int count = SendSmsIntervalInSecond;
                    while (count > 0 && !_viewModelDisposed)
                    {
                        CountingDown = count--;
                        Thread.Sleep(1000);
                    }
                    SendSmsButtonClickable = true;
                    CountingDown = null;
                });
            }
            else
            {
                SendSmsButtonClickable = true;
            }
        }

        public void StartSendSms(UserLoginVo userLoginVo)
        {
            var sendSmsApi = new SendSmsApi()
            {
                Parameters = new System.Collections.Generic.Dictionary<string, string>()
                    {
                        {"phone", LoginCrypter.Encrypt(userLoginVo.Phone)},
                    },
                CompleteHandler = this.OnSendSmsComplete,
                ErrorHandler = this.OnSendSmsError,
            };
            sendSmsApi.StartPost(null, HttpResponseContentType.String);
        }

        /// <summary>
        /// A 400 response is reported as an invalid user name and a 403 as throttled; any other
        /// failure is classified by OnSendSmsNonHttpError.
        /// </summary>
        private void OnSendSmsError(ApiErrorMessage msg)
        {
            if (msg.StatusCode == HttpStatusCode.BadRequest)
            {
                LoginErrorHandler?.Invoke(LoginErrorCode.InvalidUserName, ThrottleType.SmsCodeThrottled);
            }
            else if (msg.StatusCode == HttpStatusCode.Forbidden)
            {
                LoginErrorHandler?.Invoke(LoginErrorCode.Throttled, ThrottleType.SmsCodeThrottled);
            }
            else
            {
                OnSendSmsNonHttpError(msg);
            }
            SendSmsCodeHandler?.Invoke(false);
            SendSmsButtonClickable = true;
            SmsButtonCountDown(false);
        }

        private void OnSendSmsNonHttpError(ApiErrorMessage message)
        {
            if (message.InnermostException != null)
            {
                // An innermost exception that is not an HTTP error is treated as no network
                // access; every other case is reported as an unknown error.
                if (message.InnermostException.IsNonHttpException())
                {
                    LoginErrorHandler?.Invoke(LoginErrorCode.NoInternetAccess, ThrottleType.SmsCodeThrottled);
                }
                else
                {
                    LoginErrorHandler?.Invoke(LoginErrorCode.UnknownError, ThrottleType.SmsCodeThrottled);
                }
            }
            else
            {
                LoginErrorHandler?.Invoke(LoginErrorCode.UnknownError, ThrottleType.SmsCodeThrottled);
            }
        }

        private void OnSendSmsComplete(HttpMessage obj)
        {
            SmsButtonCountDown(true);
            SendSmsCodeHandler?.Invoke(true);
        }

        /// <summary>
        /// Returns at the first failing check. The password and verification checks apply only to
        /// the matching LoginWay, and both are skipped when checkPhoneOnly is set.
        /// </summary>
        private bool CheckInput(bool checkPhoneOnly = false)
        {
            if (!IsUserNameValid())
            {
                CheckInputHandler?.Invoke(false, null, null);
                return false;
            }
            if (!checkPhoneOnly
                && LoginWay == LoginWays.Password
                && !IsPasswordValid())
            {
                CheckInputHandler?.Invoke(true, false, null);
                return false;
            }
            if (!checkPhoneOnly
                && LoginWay == LoginWays.Verification
                && !IsVerificationValid())
            {
                CheckInputHandler?.Invoke(true, null, false);
                return false;
            }
            return true;
        }

        public bool IsUserNameValid()
        {
            // An empty or whitespace user name is reported as UserNameIsEmpty before the pattern
            // check.
            if (string.IsNullOrWhiteSpace(UserName))
            {
                LoginErrorHandler?.Invoke(LoginErrorCode.UserNameIsEmpty, ThrottleType.LoginThrottled);
                return false;
            }
            var phone = new Regex(BackDoorConfig.UsingBackDoorRegex? BackDoorRegex: PhoneRegex, RegexOptions.Compiled | RegexOptions.CultureInvariant);
            if (phone.IsMatch(this.UserName))
            {
                return true;
            }
            LoginErrorHandler?.Invoke(LoginErrorCode.InvalidUserName, ThrottleType.LoginThrottled);
            return false;
        }

        public bool IsPasswordValid()
        {
            if (string.IsNullOrWhiteSpace(UserPassword))
            {
                LoginErrorHandler?.Invoke(LoginErrorCode.PasswordIsEmpty, ThrottleType.LoginThrottled);
                return false;
            }

            return true;
        }

        public bool IsVerificationValid()
        {
            // Unlike the other checks, an empty code raises no LoginErrorHandler call; CheckInput
            // reports it through CheckInputHandler instead.
            if (string.IsNullOrWhiteSpace(Verification))
            {
                return false;
            }

            return true;
        }
    }

}
