/*
 * A large-class live page as its view model sees it: it shows loading, toasts and message boxes and
 * handles the mentor's notifications.
 */
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Interface
{
    public interface ILessonLivePage : ILoadingService, IMessageBoxService, IToastService, IMentorNotificationEventHandler
    {
    }
}
