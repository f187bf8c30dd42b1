/*
 * Read access to the keynote's current section, page and quiz state, including continuous quiz
 * pages and sections.
 */
using System.Collections.Generic;

namespace Tutor.Student.MVVM.Interface
{
    using Foundation.Const;
    using Foundation.Proto.Interface;
    using Foundation.Proto.LargeProto;

    public interface IKeynoteAware
    {
        ISectionProto CurrentSection { get; }
        IPageProto CurrentPage { get; }
        int CurrentQuestionId { get; }
        ContinuousQuizType ContinousQuizType { get; }
        int CurrentQuizPageId { get; }
        /// <summary>
        /// Unlike the other members, ShowPage changes what is displayed instead of reading state.
        /// </summary>
        void ShowPage(int pageId);
        List<int> CurrentContinousQuizPageIds { get; }
        List<SectionProto> QuestionSections { get; }
        List<SectionProto> CurrentContinousQuizSection { get; }
        int GetOptionCount();
        int GetCorrectOptionIndex();
        int GetPageId();
    }
}
