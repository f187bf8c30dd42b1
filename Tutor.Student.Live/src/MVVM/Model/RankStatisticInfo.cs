/*
 * Holds one ranking row: position, nickname and a time kept as text.
 */
namespace Tutor.Student.MVVM.Model
{
    public class RankStatisticInfo
    {
        public int RankIndex { set; get; }

        public string NickName { set; get; }

        public string RankTime { set; get; }
    }
}
