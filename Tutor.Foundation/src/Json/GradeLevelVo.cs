/*
 * Groups a grade, a subject and a difficulty level into one object parsed from JSON, each held as
 * its own nested value object.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 档次值对象
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class GradeLevelVo : ObservableObject
    {
        private GradeVo _grade;
        private SubjectVo _subject;
        private LessonLevelVo _level;

        /// <summary>
        /// 年级
        /// </summary>
        [JsonProperty(PropertyName = "grade", NullValueHandling = NullValueHandling.Ignore)]
        public GradeVo Grade
        {
            get { return _grade; }
            set { Set(() => Grade, ref _grade, value); }
        }

        /// <summary>
        /// 科目
        /// </summary>
        [JsonProperty(PropertyName = "subject", NullValueHandling = NullValueHandling.Ignore)]
        public SubjectVo Subject
        {
            get { return _subject; }
            // SubjectVo has no equality override, so Set compares by reference: assigning a new
            // object with the same Id still raises PropertyChanged, while changes inside the
            // nested object notify only on it.
            set { Set(() => Subject, ref _subject, value); }
        }

        /// <summary>
        /// 难度/档次
        /// </summary>
        [JsonProperty(PropertyName = "level", NullValueHandling = NullValueHandling.Ignore)]
        public LessonLevelVo Level
        {
            get { return _level; }
            // A null level in the JSON is skipped, leaving Level null, so readers must allow for
            // that.
            set { Set(() => Level, ref _level, value); }
        }
    }
}
