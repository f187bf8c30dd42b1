/*
 * Pairs a score with a BasicLevelVo, both parsed from the server's JSON; nothing here compares
 * scores or chooses a level from them.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 等级规则
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class BasicLevelRule : ObservableObject
    {
        private double _score;
        private BasicLevelVo _level;

        /// <summary>
        /// 分值
        /// </summary>
        [JsonProperty(PropertyName = "score", NullValueHandling = NullValueHandling.Ignore)]
        public double Score
        {
            get { return _score; }
            set { Set(() => Score, ref _score, value); }
        }

        /// <summary>
        /// 水平档次值对象
        /// </summary>
        [JsonProperty(PropertyName = "level", NullValueHandling = NullValueHandling.Ignore)]
        public BasicLevelVo Level
        {
            get { return _level; }
            // Set compares this nested object by reference, so a new BasicLevelVo with equal
            // fields still notifies, while edits inside it notify only on that object.
            set { Set(() => Level, ref _level, value); }
        }
    }
}
