/*
 * Checks that ErrorCenter picks the message box kind from an error code passed as an int:
 * OK/Cancel for a login error, Reconnect/Quit for a lost TCP connection.
 */
using Tutor.Foundation.Service;
using Tutor.Logic.Message;
using Tutor.UI.View;
using Xunit;

namespace Tutor.Tests.UI
{
    public class ErrorCenterTests
    {
        [Theory]
        [InlineData(CombineErrorCode.LoginError, TutorMessageBoxType.OkCancel)]
        [InlineData(CombineErrorCode.TcpDisconnected, TutorMessageBoxType.ReconnectQuit)]
        public void Sign_in_errors_offer_ok_and_connection_errors_offer_reconnect(CombineErrorCode code, TutorMessageBoxType expected)
        {
            Assert.Equal(expected, new ErrorCenter(null, null).MessageBoxType((int)code));
        }
    }
}
