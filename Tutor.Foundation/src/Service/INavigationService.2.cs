/*
 * Navigates to content with a page type, or goes back.
 */
namespace Tutor.Foundation.Service
{
    using System;
    using System.Windows;

    public interface INavigationService
    {
        void GoBack();
        void Navigate(object content, Type pageType);
    }
}
