/*
 * One message box call where only content is required; omitted arguments fall back to empty
 * strings, no actions, the Ok type and Normal priority, and a WPF MessageBoxResult is returned.
 */
namespace Tutor.Foundation.Service
{
    using System;
    using System.Windows;

    public interface IMessageBoxService
    {
        MessageBoxResult ShowMessageBox(string content, string title = "", string leftBtnContent = "", string rightBtnContent = "", Action leftBtnAction = null, Action rightBtnAction = null, TutorMessageBoxType type = TutorMessageBoxType.Ok, TutorMessageBoxPriority priority = TutorMessageBoxPriority.Normal);
    }
}
