/*
 * Service with a single call that updates the UI.
 */

namespace Tutor.Student.MVVM.View
{
    public interface IUpdateUIService
    {
        void UpdateUI();
    }
}
