/*
 * Reasons a login attempt can fail. They range from empty or invalid input through account states
 * and throttling to network and server errors. The values run from 0 to 13 with no gaps.
 */
namespace Tutor.Logic.Message
{
    public enum LoginErrorCode
    {
        InvalidUserName = 0,

        UserNameIsEmpty = 1,
        
        PasswordIsEmpty = 2,
        
        UnknownError = 3,
        
        InvalidUser = 4,
        
        UnRegistered = 5,
        
        Throttled = 6,
        
        NoInternetAccess = 7,
        
        SmsCodeExpired = 8,
        
        PasswordNotSet = 9,
        
        Unauthorized = 10,
        
        AccountBlackListed = 11,
        
        InvalidAccountType = 12,
        
        ServerError = 13        
    }
    
}
