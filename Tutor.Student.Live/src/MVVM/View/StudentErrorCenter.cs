/*
 * Adapts the shared error center for the student client: it passes toast and message-box services
 * to the base and overrides the UDP-reconnecting hook to do nothing.
 */
using System.Windows;
using Tutor.UI.View;
using Tutor.Foundation.Service;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// 要重写一些抽象方法，如端上提示的逻辑
    /// </summary>
    public class StudentErrorCenter : ErrorCenter
    {
        public StudentErrorCenter(IToastService toastService, IMessageBoxService messageBoxService) : base(toastService, messageBoxService)
        {

        }

        protected override void OnUdpReconnecting()
        {
            // 客户端自动重连中，此刻暂不提示，等待自动重连完成再决定是否提示
        }
    }
}
