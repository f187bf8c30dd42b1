/*
 * Holds the data a lesson room page shows and moves through the keynote's ordered pages. The
 * navigation methods find pages by position in Pages and fall back to KeynoteInfo.CurrentPageId,
 * not this model's CurrentPageId. ToSolutionPage relies on that fallback from GetNextPageId to
 * stop its search.
 */
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Data.Engine;
using Tutor.Foundation.json;
using Tutor.Logic.Model;
using Tutor.Foundation.json;
using Tutor.Foundation;
using Tutor.Foundation.Const;

namespace Tutor.Student.Logic.Model
{
    public class LessonRoomPageModel : BaseModel
    {
        public LectureKeynoteInfo KeynoteInfo { get; set; }
        public LectureRoomInfo RoomInfo { get; set; }
        public LectureStrokeInfo StrokeInfo { get; set; }
        public EpisodeDetailVO EpisodeDetail { get; set; }
        public EpisodeListItemVO EpisodeItem { get; set; }
        public IEnumerable<QuestionVO> Questions { get; set; }
        public IEnumerable<KeynoteResourceItem> Resources { get; set; }
        public ExerciseVO Exercise { get; set; }
        public AnswerRankVO AnswerRank { get; set; }
        /// <summary>
        /// Null when KeynoteInfo is null; the methods below assume it is set.
        /// </summary>
        public IEnumerable<LecturePage> Pages => KeynoteInfo?.GetAllPages();
        public int CurrentPageId { get; set; }

        /// <summary>
        /// Returns the id just before pageId; if pageId is first or absent, returns
        /// KeynoteInfo.CurrentPageId.
        /// </summary>
        public int GetPreviousPageId(int pageId)
        {
            for (var i = 0; i < Pages.Count(); i++)
            {
                if (Pages.ElementAt(i).Id == pageId && i > 0)
                {
                    return Pages.ElementAt(i - 1).Id;
                }
            }

            return KeynoteInfo.CurrentPageId;
        }

        /// <summary>
        /// If pageId is last or absent, returns KeynoteInfo.CurrentPageId, which ToSolutionPage
        /// reads as the end.
        /// </summary>
        public int GetNextPageId(int pageId)
        {
            for (var i = 0; i < Pages.Count(); i++)
            {
                if (Pages.ElementAt(i).Id == pageId && i < Pages.Count() - 1)
                {
                    return Pages.ElementAt(i + 1).Id;
                }
            }

            return KeynoteInfo.CurrentPageId;
        }

        /// <summary>
        /// Returns the 1-based position of the keynote's current page, so the third page gives 3; 0
        /// means not found.
        /// </summary>
        public int GetCurrentPageIndex()
        {
            for (var i = 0; i < Pages.Count(); i++)
            {
                if (Pages.ElementAt(i).Id == KeynoteInfo.CurrentPageId)
                {
                    return i + 1;
                }
            }

            return 0;
        }
        /// <summary>
        /// Walks forward from the current page to the first section with the Solution role. With
        /// pages 10, 11, 12, current page 10 and page 12 a solution, it checks 11, then 12, and
        /// sets 12.
        /// </summary>
        public void ToSolutionPage(ref int solutionPageId)
        {
            var tempSection = new LectureSection();

            var tempPageId = KeynoteInfo.CurrentPageId;
            do
            {
                solutionPageId = GetNextPageId(tempPageId);
                tempSection = KeynoteInfo.GetSectionByPageId(solutionPageId);
                // The second test ends the search at the last page, leaving solutionPageId equal
                // to the current page.
                if ((int)tempSection.QuestionRole == (int)QuestionRole.Solution || solutionPageId == KeynoteInfo.CurrentPageId)
                {
                    break;
                }
                tempPageId = solutionPageId;
            }
            while ((int)tempSection.QuestionRole != (int)QuestionRole.Solution);
        }

        /// <summary>
        /// Gives one id per ExerciseStatistics entry, in order, and keeps duplicates.
        /// </summary>
        public IEnumerable<int> GetQuestionIds()
        {
            IList<int> result = new List<int>();
            foreach (var item in RoomInfo.ExerciseStatistics)
            {
                result.Add(item.QuestionId);
            }

            return result;
        }
    }
}
