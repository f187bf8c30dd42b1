/*
 * An HttpMessage carrying navigation data: a go-back flag, a target page name whose known values
 * are the string constants below, and an untyped content object.
 */
using Tutor.Foundation.Util;

namespace Tutor.Logic.Message
{
    public class NavigationMessage : HttpMessage
    {
        public bool GoBack { get; set; }
        public object Content { get; set; }
        public string PageName { get; set; }

        // 所有页面
        public const string LectureLivePage = "LectureLivePage";
        public const string LectureReplayPage = "LectureReplayPage";
        // 答疑直播
        public const string TutorLivePage = "TutorLivePage";
        // 答疑回放
        public const string TutorReplayPage = "TutorReplayPage";
    }
}
