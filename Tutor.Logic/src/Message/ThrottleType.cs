/*
 * Distinguishes throttling of SMS code requests from throttling of logins.
 */
namespace Tutor.Logic.Message
{
    public enum ThrottleType
    {
        SmsCodeThrottled = 0,

        LoginThrottled = 1
    }
}
