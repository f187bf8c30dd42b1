/*
 * Holds the data a tutorial room page shows, including membership and exercise questions. Unlike
 * the lesson model, it has no navigation methods, and it takes its pages from the keynote on
 * RoomInfo.
 */
using System.Collections.Generic;
using Tutor.Foundation.Data.Engine;
using Tutor.Foundation.json;
using Tutor.Logic.Model;
using Tutor.Foundation.json;
using Tutor.Foundation;

namespace Tutor.Student.Logic.Model
{
    public class TutorialRoomPageModel : BaseModel
    {
        public TutorialRoomInfo RoomInfo { get; set; }
        public TutorialStrokeInfo StrokeInfo { get; set; }
        public TutorialMembership Membership { get; set; }
        public EpisodeDetailVO EpisodeDetail { get; set; }
        public EpisodeListItemVO EpisodeItem { get; set; }
        public IEnumerable<QuestionVO> Questions { get; set; }
        public IEnumerable<KeynoteResourceItem> Resources { get; set; }
        public ExerciseVO Exercise { get; set; }
        /// <summary>
        /// Null when RoomInfo.KeynoteInfo is null; RoomInfo itself must be set.
        /// </summary>
        public IEnumerable<TutorialPage> Pages => RoomInfo.KeynoteInfo?.GetAllPages();
        public ExerciseQuestions ExerciseQuestions { get; set; }
        public int CurrentPageId { get; set; }
    }
}
