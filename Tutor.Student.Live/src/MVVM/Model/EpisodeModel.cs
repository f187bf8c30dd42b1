/*
 * Holds the display text and state for one lesson episode. The string and count properties go
 * through the base class's Set helper for binding. The source objects, the enter-room command and
 * HasDetail are plain auto-properties that raise no change notification.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Json;
using Tutor.Logic.Model;
using Tutor.Foundation.Util;
using System.Windows;

namespace Tutor.Student.MVVM.Model
{
    /// <summary>
    /// lesson episode 的数据模型
    /// </summary>
	public class EpisodeModel : BaseModel
    {
        private string _lessonTitle;
        private string _lessonDescription;
        private string _lessonTime;
        private string _lessonSpanTime;
        private int? _lessonCount;
        /// <summary>
        /// LeftTime and LeftTimeString are separate fields, and setting one does not update the
        /// other, so callers have to keep them in step.
        /// </summary>
        private int _leftTime;
        private string _leftTimeString;
        private string _teacherName;
        private string _category;

        public Tutor.Foundation.json.EpisodeListItemVO EpisodeItem { get; set; }
        public EpisodeDetailVo EpisodeDetail { get; set; }

        public string LessonTitle
        {
            get { return _lessonTitle; }
            set { Set(() => LessonTitle, ref _lessonTitle, value); }
        }

        public string LessonDescription
        {
            get { return _lessonDescription; }
            set { Set(() => LessonDescription, ref _lessonDescription, value); }
        }

        public string LessonTime
        {
            get { return _lessonTime; }
            set { Set(() => LessonTime, ref _lessonTime, value); }
        }

        public string LessonSpanTime
        {
            get { return _lessonSpanTime; }
            set { Set(() => LessonSpanTime, ref _lessonSpanTime, value); }
        }

        public int? LessonCount
        {
            get { return _lessonCount; }
            set { Set(() => LessonCount, ref _lessonCount, value); }
        }

        public int LeftTime
        {
            get { return _leftTime; }
            set { Set(() => LeftTime, ref _leftTime, value); }
        }

        public string LeftTimeString
        {
            get { return _leftTimeString; }
            set { Set(() => LeftTimeString, ref _leftTimeString, value); }
        }

        public string TeacherName
        {
            get { return _teacherName; }
            set { Set(() => TeacherName, ref _teacherName, value); }
        }

        public string Category
        {
            get { return _category; }
            set { Set(() => Category, ref _category, value); }
        }

        /// <summary>
        /// Null until some other code assigns it. It is a plain property, so replacing it later
        /// raises no change notification.
        /// </summary>
        public RelayCommand<object> EnterRoom { get; set; }

        /// <summary>
        /// Plain flag with no change notification; a view bound to it will not see later changes.
        /// </summary>
        public bool HasDetail { get; set; }
    }
}
