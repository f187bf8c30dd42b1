namespace Tutor.Logic.Message
{
    /// <summary>
    /// These numbers may be compared with codes from outside the client, so keep the values as they
    /// are.
    /// </summary>
    public enum TutorErrorCode
    {
        Undefined = 0,//异常
        InvalidUserName = 1,//无效用户名
        UserNameIsEmpty = 2,//用户名不能为空
        PasswordIsEmpty = 3,//密码不能为空
        LoginFailed = 4,//登陆失败
        InvalidUser = 5,//无效的账户类型
        UnRegistered = 6,//未注册
        InvalidPincode = 7,//无效的PIN码
        PincodeFailed = 8,//PIN码无效
        PincodeTooAhead = 9,//PIN码太早
        StudentEpisodeListFailed = 10,//展示课程剧集列表失败
        ReplayNotReady = 11, //回放尚未生成
        Throttled = 12,
        NoInternetAccess = 13,
        SmsCodeExpired = 14,
        PasswordNotSet = 15,
        Unauthorized = 16, //未授权
        AccountBlackListed = 17, //黑名单
        InvalidAccountType = 18, //账号类型不允许
        /// <summary>
        /// Comments in this enum give the meaning of each code.
        /// </summary>
        ServerError = 19,	//服务器错误
    }
}
