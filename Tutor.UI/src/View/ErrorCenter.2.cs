/*
 * Turns tutoring-room events into feedback for the user and a next-step decision. Engine errors
 * become a message-box text through ErrorStringResource, which looks up the code plus subcode
 * first, then the code alone, then falls back to a generic text, and finally appends a code tag.
 * The box kind and priority are picked per error code, and the clicked button is mapped to an
 * ErrorNeedTodo. API and unit failures use fixed prompts. Reconnect and network-quality events
 * only show or hide toasts and return Ignore. Callers set EngineConnected and LoadingClearHandler,
 * which gate the reconnect toasts and clear a loading indicator before an engine-error box.
 */
namespace Tutor.UI.View
{
    using System;
    using System.Collections.Generic;
    using Foundation.Service;
    using System.Windows;
    using Logic.API;
    using Logic.Message;
    using static Foundation.Util.Logger;

    /// <summary>
    /// Holds no state besides the two injected services, the two caller-set properties and the last
    /// user whose low QoS score raised a toast.
    /// </summary>
    public class ErrorCenter
    {
        // Constructor
        public ErrorCenter(IToastService toastService, IMessageBoxService messageBoxService)
        {
            _toastService = toastService;
            _messageBoxService = messageBoxService;
        }

        /// <summary>
        /// While false, OnEngineReconnect suppresses the TCP and UDP reconnecting toasts, but it
        /// still hides the toast on a connected event.
        /// </summary>
        public bool EngineConnected { get; set; }
        /// <summary>
        /// Invoked at the very start of OnEngineError, before the modal box is shown, and only when
        /// it is non-null.
        /// </summary>
        public Action LoadingClearHandler { get; set; }

        internal class StringResource
        {
            internal const string EngineConnectionError = "获取服务器列表失败";
            internal const string ReplayDataFailed = "回放获取失败";
            internal const string ErrorRetry = "操作失败，请检查网络后再试";
            internal const string ErrorConnectionRoom = "教室连接失败，请检查网络";
            internal const string ErrorUnknown = "未知错误";
            internal const string EngineTcpConnecting = "当前网络不稳定";
            internal const string EngineUdpConnecting = "音视频连接异常，系统自动重连";
            internal const string NetworkUnstable = "当前网络不稳定";
            /// <summary>
            /// Used as the label inside the code tag that ErrorStringResource appends to every
            /// engine error text.
            /// </summary>
            internal const string ErrorCode = "错误码";
        }

        /// <summary>
        /// Builds one display string per engine error; the two lookup tables are static and shared
        /// by all instances.
        /// </summary>
        internal class ErrorStringResource
        {
            public readonly string ErrorString;

            public ErrorStringResource(EngineErrorMessage message, int episodeId)
            {
                var subcode = message.SubCode;
                var value = string.Empty;
                // Step one of the lookup uses the exact code/subcode pair as the key, via
                // VerifyKey.
                if (!errorStringMap.Value.TryGetValue(VerifyKey(message.ErrorCode, subcode), out value))
                {
                    // On a miss, TryGetValue leaves value as null, so the ternary substitutes the
                    // unknown-error text. Example: a code that is in neither table gets
                    // ErrorUnknown.
                    value = defaultErrorStringMap.Value.TryGetValue(message.ErrorCode, out value) ? value : StringResource.ErrorUnknown;
                }
                // The subcode is zero-padded to two digits after the numeric code, and the episode
                // id follows a dot. Example: code 3, subcode 5, episode 42 yields "（错误码：305.42）。".
                var errorCode = string.Format("（{0}：{1}{2:D2}.{3}）。", StringResource.ErrorCode, (int)message.ErrorCode, subcode, episodeId);
                this.ErrorString = string.Format("{0}{1}", value, errorCode);
            }

            /// <summary>
            /// Packs a code and subcode into one int key. Example: code 3 and subcode 5 give 305.
            /// Keys stay distinct only while the subcode is within 0–99; a subcode of 100 gives the
            /// same key as the next code with subcode 0.
            /// </summary>
            private static int VerifyKey(CombineErrorCode errorcode, int subcode)
            {
                return (int)errorcode * 100 + subcode;
            }

            /// <summary>
            /// Fallback texts keyed by the error code alone, used when no code/subcode entry
            /// matches.
            /// </summary>
            private static Dictionary<CombineErrorCode, string> DefaultErrorStringMapConstructor()
            {
                var newdict = new Dictionary<CombineErrorCode, string>() 
                { 
                    {CombineErrorCode.NotInCourse, StringResource.ErrorConnectionRoom},
                    {CombineErrorCode.StartEngineError, StringResource.ErrorConnectionRoom},
                    {CombineErrorCode.LoginError, "身份验证失败"},
                    {CombineErrorCode.TcpConnectionError, StringResource.ErrorConnectionRoom},
                    {CombineErrorCode.VideoConnectionError, StringResource.ErrorConnectionRoom},
                    {CombineErrorCode.GetClassMembersError, StringResource.ErrorConnectionRoom},
                    {CombineErrorCode.MultiLogin, "同一帐号已在其他设备登录"},
                    {CombineErrorCode.TcpDisconnected, "教室连接已断开" },
                    {CombineErrorCode.ReplayFailed, StringResource.ReplayDataFailed},
                    {CombineErrorCode.CreateEngineFailed, "创建引擎失败"},
                };
                return newdict;
            }
            /// <summary>
            /// Keys must be distinct, because a duplicate in this initializer throws
            /// ArgumentException the first time the Lazy value is read. MultiLogin owns two subcode
            /// ranges here, 0–3 and 10–15, with different texts.
            /// </summary>
            private static Dictionary<int, string> ErrorStringMapConstructor()
            {
                var newdict = new Dictionary<int, string>() 
                { 
                    {VerifyKey(CombineErrorCode.NotInCourse, 1), StringResource.ErrorConnectionRoom},
                    {VerifyKey(CombineErrorCode.NotInCourse, 2), StringResource.ErrorConnectionRoom},
                    {VerifyKey(CombineErrorCode.NotInCourse, 3), StringResource.ErrorConnectionRoom},
                    {VerifyKey(CombineErrorCode.NotInCourse, 4), "音视频身份验证失败"},

                    {VerifyKey(CombineErrorCode.StartEngineError, 1), StringResource.ErrorConnectionRoom},
                    {VerifyKey(CombineErrorCode.StartEngineError, 2), StringResource.ErrorConnectionRoom},
                    {VerifyKey(CombineErrorCode.StartEngineError, 3), StringResource.ErrorConnectionRoom},

                    {VerifyKey(CombineErrorCode.VideoConnectionError, 0), StringResource.ErrorConnectionRoom}, 
                    
                    {VerifyKey(CombineErrorCode.LoginError, 1), "当前版本过低，请升级后重试"},
                    {VerifyKey(CombineErrorCode.LoginError, 2), "身份验证失败"},                    
                    {VerifyKey(CombineErrorCode.LoginError, 3), "身份验证失败"},
                    {VerifyKey(CombineErrorCode.LoginError, 4), "课程已结束，你可以在课后观看回放"},
                    {VerifyKey(CombineErrorCode.LoginError, 5), "教室尚未开放，请稍后再进入教室"},
                    {VerifyKey(CombineErrorCode.LoginError, 6), "10分钟内老师没有开课，教室已关闭"},
                    {VerifyKey(CombineErrorCode.LoginError, 7), "同一帐号正在作为老师上课，无法进入教室"},

                    {VerifyKey(CombineErrorCode.TcpConnectionError, 0), StringResource.ErrorConnectionRoom},

                    {VerifyKey(CombineErrorCode.GetClassMembersError, 0), StringResource.ErrorConnectionRoom},
                    {VerifyKey(CombineErrorCode.GetClassMembersError, 1), StringResource.ErrorConnectionRoom},
                    {VerifyKey(CombineErrorCode.GetClassMembersError, 2), StringResource.ErrorConnectionRoom},
                    
                    {VerifyKey(CombineErrorCode.MultiLogin, 0), "同一帐号已在其他设备登录"},
                    {VerifyKey(CombineErrorCode.MultiLogin, 1), "同一帐号已在其他设备登录"},
                    {VerifyKey(CombineErrorCode.MultiLogin, 2), "同一帐号已在其他设备登录"},
                    {VerifyKey(CombineErrorCode.MultiLogin, 3), "同一帐号已在其他设备登录"},

                    {VerifyKey(CombineErrorCode.TcpDisconnected, 1), "教室连接已断开"},
                    {VerifyKey(CombineErrorCode.TcpDisconnected, 2), "教室连接已断开"},

                    {VerifyKey(CombineErrorCode.MultiLogin, 10), "教室连接已断开"},
                    {VerifyKey(CombineErrorCode.MultiLogin, 11), "教室连接已断开"},                    
                    {VerifyKey(CombineErrorCode.MultiLogin, 12), "教室已自动关闭，你可以在课后观看回放"},
                    {VerifyKey(CombineErrorCode.MultiLogin, 13), "教室已自动关闭"},                    
                    {VerifyKey(CombineErrorCode.MultiLogin, 14), "教室已关闭"},
                    {VerifyKey(CombineErrorCode.MultiLogin, 15), "教室已关闭"},
                    
                    {VerifyKey(CombineErrorCode.CreateEngineFailed, 0), "创建引擎失败"},
                    {VerifyKey(CombineErrorCode.ReplayFailed, 0), StringResource.ReplayDataFailed},
                };
                return newdict;
            }

            /// <summary>
            /// Lazy defers building each table until the first ErrorStringResource is constructed.
            /// By default its initialization is thread-safe, so concurrent first lookups build the
            /// table once.
            /// </summary>
            private static Lazy<Dictionary<int, string>> errorStringMap = new Lazy<Dictionary<int, string>>(ErrorStringMapConstructor);
            private static Lazy<Dictionary<CombineErrorCode, string>> defaultErrorStringMap = new Lazy<Dictionary<CombineErrorCode, string>>(DefaultErrorStringMapConstructor);
        }

        /// <summary>
        /// Takes a raw int and casts it, so values outside the enum simply reach the default
        /// branch.
        /// </summary>
        public TutorMessageBoxType MessageBoxType(int errorCode)
        {
            var errorType = (CombineErrorCode)errorCode;
            switch (errorType)
            {
                case CombineErrorCode.LoginError:
                case CombineErrorCode.MultiLogin:
                    return TutorMessageBoxType.OkCancel;
                case CombineErrorCode.NotInCourse:
                case CombineErrorCode.StartEngineError:
                case CombineErrorCode.TcpConnectionError:
                case CombineErrorCode.VideoConnectionError:
                case CombineErrorCode.GetClassMembersError:
                case CombineErrorCode.TcpDisconnected:
                case CombineErrorCode.CreateEngineFailed:
                // ReplayFailed and any unlisted code fall through here, so only LoginError and
                // MultiLogin get OkCancel.
                default:
                    return TutorMessageBoxType.ReconnectQuit;
            }
        }

        /// <summary>
        /// Interprets the button returned for a box whose type came from MessageBoxType, so the two
        /// switches must stay in step.
        /// </summary>
        public ErrorNeedTodo MessageBoxNeedToDo(EngineErrorMessage message, MessageBoxResult result)
        {
            // None means the box produced no answer, so no action is taken.
            if (result == MessageBoxResult.None)
            {
                return ErrorNeedTodo.Ignore;
            }

            switch (message.ErrorCode)
            {
                // For these codes either button leads back, since their OkCancel box offers no
                // reconnect.
                case CombineErrorCode.LoginError:
                case CombineErrorCode.MultiLogin:
                    return ErrorNeedTodo.Goback;
                case CombineErrorCode.NotInCourse:
                case CombineErrorCode.StartEngineError:
                case CombineErrorCode.TcpConnectionError:
                case CombineErrorCode.VideoConnectionError:
                case CombineErrorCode.GetClassMembersError:
                case CombineErrorCode.TcpDisconnected:
                case CombineErrorCode.ReplayFailed:
                case CombineErrorCode.CreateEngineFailed:
                default:
                    var nextTodo = ErrorNeedTodo.ReConnect;
                    var backToClass = ErrorNeedTodo.Goback;
                    // For the ReconnectQuit codes, OK means reconnect and any other button means
                    // going back.
                    return result == MessageBoxResult.OK ? nextTodo : backToClass;
            }
        }

        /// <summary>
        /// A step of the older unit-based rooms failed (server content, engine, courseware): asked
        /// like a server-list failure, retry enters the room again, quit goes back.
        /// </summary>
        public ErrorNeedTodo OnUnitError(UnitErrorMessage msg)
        {
            // The msg argument is not read; every unit error shows the same room-connection text
            // with RetryQuit at Normal priority.
            var result = _messageBoxService.ShowMessageBox(StringResource.ErrorConnectionRoom, string.Empty, string.Empty, string.Empty, null, null, TutorMessageBoxType.RetryQuit, TutorMessageBoxPriority.Normal);
            if (result == MessageBoxResult.None) return ErrorNeedTodo.Ignore;
            return result != MessageBoxResult.OK ? ErrorNeedTodo.Goback : ErrorNeedTodo.ReConnect;
        }

        /// <summary>
        /// Dispatches on the failing API's Type. Only the server-list and replay APIs ask the user;
        /// any other API type is ignored without feedback.
        /// </summary>
        public ErrorNeedTodo OnApiError(ApiErrorMessage msg)
        {
            var result = MessageBoxResult.None;
            // A server-list failure blocks entry, so it uses Normal priority, where replay
            // failures below use Low.
            if (msg.ApiType == typeof(ServerContentApi))
            {
                result = _messageBoxService.ShowMessageBox(StringResource.EngineConnectionError, string.Empty, string.Empty, string.Empty, null, null, TutorMessageBoxType.RetryQuit, TutorMessageBoxPriority.Normal);
                if (result == MessageBoxResult.None) return ErrorNeedTodo.Ignore;
                return result != MessageBoxResult.OK ? ErrorNeedTodo.Goback : ErrorNeedTodo.ReConnect;
            }

            // Both replay info APIs share one prompt and the same retry/quit mapping.
            if (msg.ApiType == typeof(ReplayCompatibleInfoApi) || msg.ApiType == typeof(ReplayInfoApi))
            {
                result = _messageBoxService.ShowMessageBox(StringResource.ReplayDataFailed, string.Empty, string.Empty, string.Empty, null, null, TutorMessageBoxType.RetryQuit, TutorMessageBoxPriority.Low);
                if (result == MessageBoxResult.None) return ErrorNeedTodo.Ignore;
                return result != MessageBoxResult.OK ? ErrorNeedTodo.Goback : ErrorNeedTodo.ReConnect;
            }

            // Reward-rank creation failures only toast a retry hint; the room flow continues
            // unchanged.
            if (msg.ApiType == typeof(RewardRankCreateApi))
            {
                _toastService.ShowToast(StringResource.ErrorRetry, true);
                return ErrorNeedTodo.Ignore;
            }
            return ErrorNeedTodo.Ignore;
        }
        
        /// <summary>
        /// Always returns Ignore. It only drives the reconnecting toast, which is shown while
        /// connecting and hidden on either connected event.
        /// </summary>
        public ErrorNeedTodo OnEngineReconnect(EngineMessage message)
        {
            switch (message.Type)
            {
                case EngineMessageType.EngineTcpConnecting:
                    // The virtual hooks let subclasses change the reconnect feedback, and the
                    // EngineConnected check keeps them quiet before the first connection.
                    if (this.EngineConnected) this.OnTcpReconnecting();
                    break;
                case EngineMessageType.EngineUdpConnecting:
                    if (this.EngineConnected) this.OnUdpReconnecting();
                    break;
                case EngineMessageType.EngineTcpConnected:
                case EngineMessageType.EngineUdpConnected:
                    _toastService.HideToast();
                    break;
            }
            return ErrorNeedTodo.Ignore;
        }

        /// <summary>
        /// MultiLogin gets High priority, ReplayFailed gets Low, and everything else gets Normal.
        /// </summary>
        private TutorMessageBoxPriority MessageBoxPriority(CombineErrorCode code)
        {
            switch (code)
            {
                case CombineErrorCode.MultiLogin:
                    return TutorMessageBoxPriority.High;
                case CombineErrorCode.ReplayFailed:
                    return TutorMessageBoxPriority.Low;
                case CombineErrorCode.LoginError:
                case CombineErrorCode.NotInCourse:
                case CombineErrorCode.StartEngineError:
                case CombineErrorCode.TcpConnectionError:
                case CombineErrorCode.VideoConnectionError:
                case CombineErrorCode.GetClassMembersError:
                case CombineErrorCode.TcpDisconnected:
                case CombineErrorCode.CreateEngineFailed:
                default:
                    return TutorMessageBoxPriority.Normal;
            }
        }

        /// <summary>
        /// Flow: clear loading, log the code and subcode, build the text, show the box with type
        /// and priority from the code, then map the clicked button to the next step.
        /// </summary>
        public ErrorNeedTodo OnEngineError(EngineErrorMessage message, int episodeId)
        {
            // Runs before ShowMessageBox so the loading indicator does not stay up behind the
            // error box.
            if (LoadingClearHandler != null) this.LoadingClearHandler();
            var errorcode = (int)message.ErrorCode;
            var subcode = message.SubCode;
            EngineLogger.Error(string.Format("ErrorCenter - OnEngineError - error code is {0}, reason is {1}", errorcode, subcode));
           
            var error = new ErrorStringResource(message, episodeId);
            var result = _messageBoxService.ShowMessageBox(error.ErrorString, string.Empty, string.Empty, string.Empty, null, null, MessageBoxType(errorcode), MessageBoxPriority(message.ErrorCode));
            return MessageBoxNeedToDo(message, result);
        }

        protected virtual void OnTcpReconnecting()
        {
            _toastService.ShowToast(StringResource.EngineTcpConnecting, false);
        }

        protected virtual void OnUdpReconnecting()
        {
            _toastService.ShowToast(StringResource.EngineUdpConnecting, false);
        }

        /// <summary>
        /// Remembers whose low score raised the "network unstable" toast. It starts at 0, so a
        /// recovery only hides the toast when it comes from the same user.
        /// </summary>
        private int UserToastId { get; set; }
        /// <summary>
        /// Reacts only to QoS reports for the given student or teacher id; reports for any other
        /// user are ignored.
        /// </summary>
        public ErrorNeedTodo OnEngineQos(EngineMessage message, int student, int teacher)
        {
            // A direct cast, so a message whose Data is not NetworkQos throws InvalidCastException
            // here.
            var info = (TutorEngineAdapter.sylafen.NetworkQos)message.Data;
            if (info.user_id == student)
            {
                // Scores below 60 count as unstable. Example: student at 50 shows the toast and
                // records the student; teacher at 80 then leaves it up; student at 70 hides it.
                if (info.score < 60)
                {
                    _toastService.ShowToast(StringResource.NetworkUnstable, false);
                    UserToastId = info.user_id;
                }
                else if (UserToastId == info.user_id)
                {
                    _toastService.HideToast();
                }
            }
            else if (info.user_id == teacher)
            {
                if (info.score < 60)
                {
                    _toastService.ShowToast(StringResource.NetworkUnstable, false);
                    UserToastId = info.user_id;
                }
                else if (UserToastId == info.user_id)
                {
                    _toastService.HideToast();
                }
            }
            // QoS feedback never changes the room flow.
            return ErrorNeedTodo.Ignore;
        }

        /// <summary>
        /// Injected through the constructor and shared by every handler for toasts and modal boxes.
        /// </summary>
        private readonly IToastService _toastService;
        private readonly IMessageBoxService _messageBoxService;
    }
}
