/*
 * Shows a WPF message box and returns its MessageBoxResult. Every parameter but content is
 * optional, so ShowMessageBox(text) uses type Ok and priority Normal.
 */
using System;
using System.Windows;

namespace Tutor.Foundation.Service
{
    public interface IMessageBoxService
    {
        MessageBoxResult ShowMessageBox(string content, string title = "", string leftBtnContent = "",
            string rightBtnContent = "", Action leftBtnAction = null, Action rightBtnAction = null,
            TutorMessageBoxType type = TutorMessageBoxType.Ok
            , TutorMessageBoxPriority priority = TutorMessageBoxPriority.Normal);
    }
}
