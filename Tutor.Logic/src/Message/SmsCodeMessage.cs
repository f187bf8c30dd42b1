/*
 * Reports whether an SMS code request succeeded through a single flag.
 */
namespace Tutor.Logic.Message
{
    /// <summary>
    /// 短信验证码消息
    /// </summary>
    public class SmsCodeMessage : BaseMessage
    {
        public bool Success { get; set; }

        public SmsCodeMessage()
        {
        }
    }
}
