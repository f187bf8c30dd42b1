/*
 * Maps engine errors, API failures, reconnect notices and network-quality reports onto dialogs and
 * toasts through the injected services, and tells the caller what to do next as an ErrorNeedTodo.
 * Engine errors take the longest path. OnEngineError clears any loading indicator, builds a
 * numbered message through ErrorStringResource, picks the dialog type and priority from the error
 * code, and turns the user's answer into Ignore, ReConnect or Goback. Reconnect and quality
 * notices only touch the toast and always return Ignore. Callers set EngineConnected and
 * LoadingClearHandler, and the instance remembers which user the quality toast was last shown for.
 */
using System.Collections.Generic;
using System.Windows;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using TutorEngineAdapter.sylafen;
using System;

namespace Tutor.UI.View
{
    public class ErrorCenter
    {
        /// <summary>
        /// Optional callback run at the start of OnEngineError; if it is left null, the call is
        /// skipped.
        /// </summary>
        public Action LoadingClearHandler { get; set; }

        /// <summary>
        /// Set by the caller; while it is false, TCP and UDP reconnect notices show no toast.
        /// </summary>
        public bool EngineConnected { get; set; }

        private readonly IToastService _toastService;
        private readonly IMessageBoxService _messageBoxService;

        public ErrorCenter(IToastService toastService, IMessageBoxService messageBoxService)
        {
            _toastService = toastService;
            _messageBoxService = messageBoxService;
        }

        /// <summary>
        /// Shared message texts, some of them reused by both error maps below.
        /// </summary>
        internal class StringResource
        {
            /// <summary>
            /// Something went wrong when get server list
            /// </summary>
            internal const string EngineConnectionError = "获取服务器列表失败";
			internal const string ReplayDataFailed = "回放获取失败";
            /// <summary>
            /// Something went wrong
            /// </summary>
            internal const string ErrorRetry = "操作失败，请检查网络后再试";
            /// <summary>
            /// Room connection failed
            /// </summary>
            internal const string ErrorConnectionRoom = "教室连接失败，请检查网络";
            /// <summary>
            /// Unknown error
            /// </summary>
            internal const string ErrorUnknown = "未知错误";/// <summary>
            /// TCP reconnect description
            /// </summary>
            internal const string EngineTcpConnecting = "当前网络不稳定";
            /// <summary>
            /// UDP reconnect description
            /// </summary>
            internal const string EngineUdpConnecting = "音视频连接异常，系统自动重连";
            /// <summary>
            /// NetworkUnstable reconnect description
            /// </summary>
            internal const string NetworkUnstable = "当前网络不稳定";
            /// <summary>
            /// Error code label
            /// </summary>
            internal const string ErrorCode = "错误码";
        }

        /// <summary>
        /// Builds the full text for an engine error: a message found by code and subcode, followed
        /// by a formatted error number.
        /// </summary>
        internal class ErrorStringResource
        {
            public readonly string ErrorString;

            public ErrorStringResource(EngineErrorMessage message, int episodeId)
            {
                var subCode = message.SubCode;
                var errorString = string.Empty;
                // Lookup order is the exact code-and-subcode entry first, then the entry for the
                // code alone, then the unknown-error text. For example, MESSAGE_ERROR_AUTH (401)
                // with subcode 5 finds key 40105 directly, while subcode 9 has no entry and falls
                // back to the plain 401 text.
                if (!errorStringMap.Value.TryGetValue(VerifyKey(message.ErrorCode, subCode), out errorString))
                {
                    errorString = defaultErrorStringMap.Value.TryGetValue(message.ErrorCode, out errorString) ? errorString : StringResource.ErrorUnknown;
                }
                // The number is the error code, then the subcode padded to two digits, a dot and
                // the episode id. Code 401, subcode 5 and episode 1234 give 40105.1234 inside the
                // labelled brackets.
                var errorCode = string.Format("（{0}：{1}{2:D2}.{3}）。", StringResource.ErrorCode, (int)message.ErrorCode, subCode, episodeId);
                ErrorString = errorString + errorCode;
            }

            /// <summary>
            /// Packs the code and subcode into one int, so 401 and 5 give 40105. Keys stay distinct
            /// only while subcodes stay within 0 to 99.
            /// </summary>
            private static int VerifyKey(CombineErrorCode errorcode, int subcode)
            {
                return (int)errorcode * 100 + subcode;
            }

            /// <summary>
            /// Fallback texts keyed by the code alone, used when the subcode has no entry of its
            /// own.
            /// </summary>
            private static Dictionary<CombineErrorCode, string> DefaultErrorStringMapConstructor()
            {
                return new Dictionary<CombineErrorCode, string>
                {
                    { CombineErrorCode.LOADING_ERROR_NETWORK, StringResource.ErrorConnectionRoom },  // 300
                    { CombineErrorCode.MESSAGE_ERROR_NETWORK, StringResource.ErrorConnectionRoom },  // 400
                    { CombineErrorCode.MESSAGE_ERROR_AUTH, "身份验证失败" },                            // 401
                    { CombineErrorCode.MESSAGE_RECONNECT_NETWORK, StringResource.ErrorConnectionRoom },  // 402
                    { CombineErrorCode.NETWORK_CHECK_FAILED, StringResource.ErrorConnectionRoom },   // 403
                    { CombineErrorCode.ROOM_INIT_FAILED, StringResource.ErrorConnectionRoom },	  // 407
                    { CombineErrorCode.MESSAGE_ERROR_OTHER_DEVICE, "同一帐号已在其他设备登录" },  // 409
                    { CombineErrorCode.RECONNECT_ERROR_NETWORK, "教室连接已断开" },					 //500
					{ CombineErrorCode.REPLAY_DATE_ERROR, StringResource.ReplayDataFailed },
                    { CombineErrorCode.ENGINE_CREATE_ERROR, "创建引擎失败" }, // 非标准错误，本地估计了错误码
                };
            }

            /// <summary>
            /// Texts for specific code-and-subcode pairs; any pair not listed falls through to the
            /// per-code map.
            /// </summary>
            private static Dictionary<int, string> ErrorStringMapConstructor()
            {
                return new Dictionary<int, string>{
                    { VerifyKey(CombineErrorCode.LOADING_ERROR_NETWORK, 1), StringResource.ErrorConnectionRoom },
                    { VerifyKey(CombineErrorCode.LOADING_ERROR_NETWORK, 2), StringResource.ErrorConnectionRoom },
                    { VerifyKey(CombineErrorCode.LOADING_ERROR_NETWORK, 3), StringResource.ErrorConnectionRoom },
                    { VerifyKey(CombineErrorCode.LOADING_ERROR_NETWORK, 4), "音视频身份验证失败" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_NETWORK, 1), StringResource.ErrorConnectionRoom },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_NETWORK, 2), StringResource.ErrorConnectionRoom },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_NETWORK, 3), StringResource.ErrorConnectionRoom },
                    { VerifyKey(CombineErrorCode.NETWORK_CHECK_FAILED, 0), StringResource.ErrorConnectionRoom },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_AUTH, 1), "当前版本过低，请升级后重试" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_AUTH, 2), "身份验证失败" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_AUTH, 3), "身份验证失败" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_AUTH, 4), "课程已结束，你可以在课后观看回放" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_AUTH, 5), "教室尚未开放，请稍后再进入教室" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_AUTH, 6), "10分钟内老师没有开课，教室已关闭" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_AUTH, 7), "同一帐号正在作为老师上课，无法进入教室" },
                    { VerifyKey(CombineErrorCode.MESSAGE_RECONNECT_NETWORK, 0), StringResource.ErrorConnectionRoom },
                    { VerifyKey(CombineErrorCode.ROOM_INIT_FAILED, 0), StringResource.ErrorConnectionRoom },
                    { VerifyKey(CombineErrorCode.ROOM_INIT_FAILED, 1), StringResource.ErrorConnectionRoom },
                    { VerifyKey(CombineErrorCode.ROOM_INIT_FAILED, 2), StringResource.ErrorConnectionRoom },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_OTHER_DEVICE, 0), "同一帐号已在其他设备登录" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_OTHER_DEVICE, 1), "同一帐号已在其他设备登录" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_OTHER_DEVICE, 2), "同一帐号已在其他设备登录" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_OTHER_DEVICE, 3), "同一帐号已在其他设备登录" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_OTHER_DEVICE, 10), "教室连接已断开" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_OTHER_DEVICE, 11), "教室连接已断开" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_OTHER_DEVICE, 12), "教室已自动关闭，你可以在课后观看回放" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_OTHER_DEVICE, 13),  "教室已自动关闭" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_OTHER_DEVICE, 14), "教室已关闭" },
                    { VerifyKey(CombineErrorCode.MESSAGE_ERROR_OTHER_DEVICE, 15), "教室已关闭" },
                    { VerifyKey(CombineErrorCode.RECONNECT_ERROR_NETWORK, 1), "教室连接已断开" },
                    { VerifyKey(CombineErrorCode.RECONNECT_ERROR_NETWORK, 2), "教室连接已断开" },
                    { VerifyKey(CombineErrorCode.ENGINE_CREATE_ERROR, 0), "创建引擎失败" },
					{ VerifyKey(CombineErrorCode.REPLAY_DATE_ERROR, 0), StringResource.ReplayDataFailed },
                };
            }

            /// <summary>
            /// Both maps are built once, on the first lookup, and are shared by every instance.
            /// </summary>
            private static Lazy<Dictionary<int, string>> errorStringMap = new Lazy<Dictionary<int, string>>(ErrorStringMapConstructor);

            private static Lazy<Dictionary<CombineErrorCode, string>> defaultErrorStringMap = new Lazy<Dictionary<CombineErrorCode, string>>(DefaultErrorStringMapConstructor);
        }

        /// <summary>
        /// MESSAGE_ERROR_AUTH and MESSAGE_ERROR_OTHER_DEVICE get a plain OK box, since
        /// MessageBoxNeedToDo sends both back whatever the answer. Every other code gets a
        /// Reconnect box, whose OK answer means reconnect.
        /// </summary>
        public TutorMessageBoxType MessageBoxType(int errorCode)
        {
            switch ((CombineErrorCode)errorCode)
            {
                case CombineErrorCode.MESSAGE_ERROR_AUTH:
                case CombineErrorCode.MESSAGE_ERROR_OTHER_DEVICE:
                    return TutorMessageBoxType.OK;

                default:
                    return TutorMessageBoxType.Reconnect;
            }
        }

        public ErrorNeedTodo MessageBoxNeedToDo(EngineErrorMessage message, MessageBoxResult result)
        {
            // A None result is mapped to Ignore before the error code is considered.
            if (MessageBoxResult.None == result)
            {
                return ErrorNeedTodo.Ignore;
            }

            switch (message.ErrorCode)
            {
                case CombineErrorCode.MESSAGE_ERROR_AUTH:
                case CombineErrorCode.MESSAGE_ERROR_OTHER_DEVICE:
                    return ErrorNeedTodo.Goback;

                default:
                    // For Reconnect-type boxes, OK asks for ReConnect and any other answer, such
                    // as Cancel, means Goback.
                    return MessageBoxResult.OK == result ? ErrorNeedTodo.ReConnect : ErrorNeedTodo.Goback;
            }
        }

        /// <summary>
        /// User id that the network-quality toast was last shown for. It starts at 0 and is not
        /// cleared when the toast hides.
        /// </summary>
        private int UserToastId { get; set; }

        /// <summary>
        /// Acts on the type of the API that failed. Server-list and replay failures show a Retry
        /// box and map OK to ReConnect, None to Ignore and any other answer to Goback. A
        /// reward-rank failure only shows a toast, and any other API is ignored without a message.
        /// </summary>
        public ErrorNeedTodo OnApiError(ApiErrorMessage msg)
        {
            var result = MessageBoxResult.None;
            if (msg.ApiType == typeof(ServerContentApi))
            {
                // Server-list failures use High priority, while replay failures below use Normal,
                // the same priority MessageBoxPriority gives replay engine errors.
                result = _messageBoxService.ShowMessageBox(StringResource.EngineConnectionError, "", "", "", null, null, TutorMessageBoxType.Retry, TutorMessageBoxPriority.High);
                if (MessageBoxResult.None == result)
                {
                    return ErrorNeedTodo.Ignore;
                }
                return result != MessageBoxResult.OK ? ErrorNeedTodo.Goback : ErrorNeedTodo.ReConnect;
            }

            if (msg.ApiType == typeof(ReplayCompatibleInfoApi) || msg.ApiType == typeof(ReplayInfoApi))
            {
                result = _messageBoxService.ShowMessageBox(StringResource.ReplayDataFailed, "", "", "", null, null, TutorMessageBoxType.Retry, TutorMessageBoxPriority.Normal);
                if (MessageBoxResult.None == result)
                {
                    return ErrorNeedTodo.Ignore;
                }
                return result != MessageBoxResult.OK ? ErrorNeedTodo.Goback : ErrorNeedTodo.ReConnect;
            }

            if (msg.ApiType == typeof(RewardRankCreateApi))

            {
                // The second argument here is true, unlike the reconnect and quality toasts, which
                // pass false.
                _toastService.ShowToast("操作失败，请检查网络后再试", true);
                return ErrorNeedTodo.Ignore;
            }

            return ErrorNeedTodo.Ignore;
        }

        /// <summary>
        /// Reconnect notices show a toast only while EngineConnected is true. A success notice for
        /// either transport hides the toast whatever the flag is. The result is always Ignore, so
        /// reconnect handling never asks the caller to act.
        /// </summary>
        public ErrorNeedTodo OnEngineReconnect(EngineMessage message)
        {
            switch (message.Type)
            {
                case EngineMessageType.NOTIFICATION_TCP_RECONNECT:
                    if (EngineConnected)
                    {
                        OnTcpReconnecting();
                    }
                    break;
                case EngineMessageType.NOTIFICATION_UDP_RECONNECT:
                    if (EngineConnected)
                    {
                        OnUdpReconnecting();
                    }
                    break;
                case EngineMessageType.NOTIFICATION_TCP_RECONNECT_SUCCEEDED:
                case EngineMessageType.NOTIFICATION_UDP_RECONNECT_SUCCEEDED:
                    _toastService.HideToast();
                    break;
            }
            return ErrorNeedTodo.Ignore;
        }

        /// <summary>
        /// A login from another device is shown as Immediate, replay data errors as Normal, and all
        /// other engine errors as High.
        /// </summary>
        private TutorMessageBoxPriority MessageBoxPriority(CombineErrorCode code)
        {
            switch (code)
            {
                case CombineErrorCode.MESSAGE_ERROR_OTHER_DEVICE:
                    return TutorMessageBoxPriority.Immediate;
                case CombineErrorCode.REPLAY_DATE_ERROR:
                    return TutorMessageBoxPriority.Normal;
                default:
                    return TutorMessageBoxPriority.High;
            }
        }

        public ErrorNeedTodo OnEngineError(EngineErrorMessage message, int episodeId)
        {
            // Runs before the dialog is shown, so the loading indicator is cleared before
            // ShowMessageBox returns the user's answer.
            LoadingClearHandler?.Invoke();

            var errorCode = (int)message.ErrorCode;
            var subCode = message.SubCode;
            // Logs the raw code and subcode before any lookup, so codes without a mapped text
            // still leave a record.
            Logger.EngineLogger.Error($"ErrorCenter - OnEngineError - error code is {errorCode}, reason is {subCode}");
            var errorStringResource = new ErrorStringResource(message, episodeId);
            var result = _messageBoxService.ShowMessageBox(errorStringResource.ErrorString, "", "", "", null, null, MessageBoxType(errorCode), MessageBoxPriority(message.ErrorCode));
            return MessageBoxNeedToDo(message, result);
        }

        /// <summary>
        /// Handles quality reports only for the given student and teacher ids and drops reports for
        /// other users. A score below 60 shows the unstable-network toast and records that user. A
        /// later score of 60 or more hides the toast only if it was last shown for the same user.
        /// For example, student 7 reports 45, so the toast shows and UserToastId becomes 7. Teacher
        /// 9 then reports 80 and the toast stays. When student 7 reports 70, it hides.
        /// </summary>
        public ErrorNeedTodo OnEngineQos(EngineMessage message, int student, int teacher)
        {
            // Data must be a NetworkQos; any other payload makes this cast throw
            // InvalidCastException.
            var qos = (NetworkQos)message.Data;
            if (qos.user_id == student)
            {
                if (qos.score < 60)
                {
                    _toastService.ShowToast("当前网络不稳定", false);
                    UserToastId = qos.user_id;
                }
                else
                {
                    if (UserToastId == qos.user_id)
                    {
                        _toastService.HideToast();
                    }
                }
            }
            else if (qos.user_id == teacher)
            {
                if (qos.score < 60)
                {
                    _toastService.ShowToast("当前网络不稳定", false);
                    UserToastId = qos.user_id;
                }
                else
                {
                    if (UserToastId == qos.user_id)
                    {
                        _toastService.HideToast();
                    }
                }

            }
            return ErrorNeedTodo.Ignore;
        }


        /// <summary>
        /// Virtual so a subclass can change what a TCP reconnect notice shows; it is called only
        /// while EngineConnected is true.
        /// </summary>
        protected virtual void OnTcpReconnecting()
        {
            _toastService.ShowToast(StringResource.EngineTcpConnecting, false);
        }

        protected virtual void OnUdpReconnecting()
        {
            _toastService.ShowToast(StringResource.EngineUdpConnecting, false);
        }
    }
}
