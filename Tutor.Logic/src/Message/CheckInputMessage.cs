/*
 * Carries login-input validation results; the password and verification results are nullable,
 * leaving a third, unset state beside true and false.
 */
using System.Diagnostics.Eventing.Reader;

namespace Tutor.Logic.Message
{

    /// <summary>
    /// 验证用户输入消息
    /// </summary>
    public class CheckInputMessage : BaseMessage
    {
        public bool IsUserNameValid { get; set; }

        public bool? IsPasswordValid { get; set; }

        public bool? IsVerificationValid { get; set; }


        public CheckInputMessage()
        {
        }
    }
}
