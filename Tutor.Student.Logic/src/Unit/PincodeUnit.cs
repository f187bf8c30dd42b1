/*
 * Checks a pincode with the server. CheckPincode queues a GET whose header handler collects the
 * Set-Cookie values. On a 200 reply, OnComplete passes the reply's date to TimeManager and hands
 * the cookies to ExtraHttpHandler.SaveCookie. It then replaces the stored response under
 * PincodeReceipt and sends a NavigationMessage. Both failure paths report
 * TutorErrorCode.InvalidPincode along with the HTTP status.
 */
using Tutor.Foundation.NativeApi;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Http.Headers;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.URL;
using Tutor.Logic.Unit;

namespace Tutor.Student.Logic.Unit
{
    public class PincodeUnit : BaseLogicUnit
    {
        public static readonly long PincodeReceipt = Kernel32Api.GetPerformanceCounter();

        public PincodeUnit()
        {
            UnitId = Tutor.Logic.Unit.UnitId.PincodeUnit;
        }

        public override void Enter(object args, object extra = null)
        {
            CheckPincode(args.ToString());
        }

        public override void Leave(object args)
        {
            DisposeResource();
        }

        private void CheckPincode(string pincode)
        {
            CommonLogger.Info(Logger.Formatter2, "logic", "pincode");

            // No ClientHandler is assigned here, unlike the other units, which all pass
            // ExtraHttpHandler.GetCookieHandler.
            var task = new HttpGetTask(UrlFactory.FormatPincodeUrl(pincode), HttpGetResponseType.String)
                      {
                          CompleteHandler = OnComplete,
                          ErrorHandler = OnError,
                          ResponseHeaderHandler = headers =>
                                                     {
                                                         var list =new List<string>();
                                                         // Header names are matched ignoring case, so
                                                         // Set-Cookie and set-cookie both qualify; only the
                                                         // first matching entry is used.
                                                         var header = headers.FirstOrDefault(
                                                             h =>
                                                             string.Compare(h.Key, "set-cookie",
                                                                            System.StringComparison.OrdinalIgnoreCase) ==
                                                             0);
                                                         // When no header matches, FirstOrDefault gives a
                                                         // default pair with a null Value, so this check
                                                         // leaves the list empty rather than failing.
                                                         if (header.Value != null && header.Value.Any())
                                                             list = header.Value.ToList();
                                                         return list;
                                                     }
                      };

            ThreadPool.QueueOneTask(task);
        }

        private void OnError(BaseMessage message)
        {
            var msg = message as HttpMessage; 
            var handler = ErrorHandler;
            if (handler == null) return;

            handler(new UnitErrorMessage()
                       {UnitId = UnitId, ErrorCode = TutorErrorCode.InvalidPincode ,StatusCode = msg.StatusCode});
        }

        private void OnComplete(BaseMessage message)
        {
            // The incoming message is stamped with this unit's id before it is inspected.
            message.UnitId = UnitId;

            var msg = message as HttpMessage;
            if (msg.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // The server date, when the reply carried one, is passed to
                // TimeManager.SetDateTimeOffset before the cookies are saved.
                if (msg.DateTime != null)
                    TimeManager.SetDateTimeOffset(msg.DateTime.Value);
                // ExtraData is cast with as, so anything other than a List<string> reaches
                // SaveCookie as null.
                ExtraHttpHandler.SaveCookie(msg.ExtraData as List<string> );

                // Erasing first clears any response left by an earlier check before the new one is
                // added under the same receipt.
                InterStorage.Erase(PincodeReceipt);
                InterStorage.Add(msg.Response.ToString(), PincodeReceipt);
                var handler = CompleteHandler;
                if (handler == null) return;


                // The listener gets a NavigationMessage with GoBack false and the 200 status,
                // unlike the plain HttpMessage the other units send.
                handler(new NavigationMessage()
                            { StatusCode = msg.StatusCode, GoBack = false, UnitId = UnitId});

            }
            else
            {
                var handler = ErrorHandler;
                if (handler == null) return;

                handler(new UnitErrorMessage()
                           {UnitId = UnitId, ErrorCode = TutorErrorCode.InvalidPincode, StatusCode= msg.StatusCode});
            }
        }
    }
}
