/*
 * Distinguishes throttling of SMS code requests from throttling of login attempts.
 */
using GalaSoft.MvvmLight;

using Tutor.Logic;
using Tutor.Foundation.Interface;

namespace Tutor.Logic
{
    namespace Message
    {
        public enum ThrottleType
        {
            SmsCodeThrottled,
            LoginThrottled
            }
    }
}
