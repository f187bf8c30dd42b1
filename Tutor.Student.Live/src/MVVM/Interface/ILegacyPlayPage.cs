/*
 * A one-to-one play page (live or replay): loading, toasts, message boxes and the logic-page calls.
 */
using Tutor.Foundation.Service;
using Tutor.Logic.View;

namespace Tutor.Student.MVVM.Interface
{
    public interface ILegacyPlayPage : ILoadingService, IToastService, IMessageBoxService, ILogicPage
    {
    }
}
