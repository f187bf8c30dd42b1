/*
 * Service that refreshes the question state shown in mentor tools.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface IUpdateMentorToolsQuestionStateService
    {
        void UpdateMentorToolsQuestionState();
    }
}
