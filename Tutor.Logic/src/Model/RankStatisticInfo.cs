/*
 * Plain ranking row with position, nickname, time text, team name and correct count. It also has
 * flags for the current student and for HasCorrectRate. It raises no change notifications.
 */
namespace Tutor.Logic.Model
{
    public class RankStatisticInfo
    {
        public int RankIndex { get; set; }

        public string NickName { get; set; }

        public string RankTime { get; set; }

        public bool IsStudentSelf { get; set; }

        public bool HasCorrectRate { get; set; }

        public string TeamName { get; set; }

        public int CorrectCount { get; set; }

        public RankStatisticInfo()
        {
        }
    }
}
