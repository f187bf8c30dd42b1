/*
 * Marks a live page of the one-to-one generation.
 */
using Tutor.Logic.View;

namespace Tutor.Student.MVVM.Interface
{
    public interface ILegacyLivePage : ILiveLogicPage
    {
    }
}
