/*
 * Enumerates login failure reasons, from empty or invalid input through throttling, expired SMS
 * codes and blacklisted accounts to network and server errors. Values are implicit and run from 0
 * in declaration order.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Tutor.Foundation.Json;
namespace Tutor.Logic.Message
{
    public enum LoginErrorCode
    {
        InvalidUserName,
        UserNameIsEmpty,

        PasswordIsEmpty,

        UnknownError,

        InvalidUser,
        UnRegistered,

        Throttled,

        NoInternetAccess,

        SmsCodeExpired,

        PasswordNotSet,

        Unauthorized,

        AccountBlackListed,

        InvalidAccountType,

        ServerError,
    }
}
