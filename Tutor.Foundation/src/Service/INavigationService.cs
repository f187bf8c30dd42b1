/*
 * Goes back, or navigates to a page of the given Type with a content object.
 */
using System;

namespace Tutor.Foundation.Service
{
    public interface INavigationService
    {
        void GoBack();
        void Navigate(object content, Type pageType);
    }
}
