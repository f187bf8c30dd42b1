/*
 * Service with a single call that sends the user's information.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface ISendUserInfoService
    {
        void SendUserInfo();
    }
}
