/*
 * Treats two pages as equal only when they are the same object, so two wrappers around one message
 * still count as different.
 */
using System.Collections.Generic;

namespace Tutor.Foundation.Data.Engine
{
    public class TutorialPageComparer : IEqualityComparer<TutorialPage>
    {
        public bool Equals(TutorialPage x, TutorialPage y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(TutorialPage page)
        {
            return page.GetHashCode();
        }
    }
}
