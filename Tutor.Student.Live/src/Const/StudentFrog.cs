/*
 * Usage-log (frog) addresses of the student client's pages, in the "/{kind}/{page}/{name}" form
 * the other usage-log events use.
 */
namespace Tutor.Student.Const
{
    public static class StudentFrog
    {
        // The page names of the usage log.
        public static FrogBase MyLesson { get; } = new FrogBase("myLesson");
        public static FrogBase MyLessonDetail { get; } = new FrogBase("myLessonDetail");
        public static FrogBase LessonOnlinePlayback { get; } = new FrogBase("lessonOnlinePlayback");
        public static FrogBase TutorialOnlinePlayback { get; } = new FrogBase("tutorialOnlinePlayback");
        public static FrogBase TutorialLive { get; } = new FrogBase("tutorialLive");
        public static FrogBase LessonLive { get; } = new FrogBase("lessonLive");

        /// <summary>
        /// Builds a page's usage-log addresses by plain concatenation; on the myLesson page,
        /// Click("enter") gives "/click/myLesson/enter" and Event("enter") gives
        /// "/event/myLesson/enter".
        /// </summary>
        public class FrogBase
        {
            private readonly string _page;

            public FrogBase(string page)
            {
                _page = page;
            }

            public string Click(string name)
            {
                return "/click/" + _page + "/" + name;
            }

            public string Event(string name)
            {
                return "/event/" + _page + "/" + name;
            }

            /// <summary>
            /// The same duration for the same page and name, so Start and End may be called apart.
            /// </summary>
            public FrogDuration Duration(string name)
            {
                return FrogDuration.Of("/duration/" + _page + "/" + name);
            }
        }

        public class FrogDuration
        {
            /// <summary>
            /// Keyed by the full duration URL and shared by all threads. Nothing in this class
            /// removes entries, so one instance stays for each distinct URL.
            /// </summary>
            private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, FrogDuration> Durations =
                new System.Collections.Concurrent.ConcurrentDictionary<string, FrogDuration>();

            private readonly string _url;
            private System.DateTime? _start;
            private System.DateTime? _end;

            private FrogDuration(string url)
            {
                _url = url;
            }

            public static FrogDuration Of(string url)
            {
                // GetOrAdd creates an instance only for a URL not seen before; later calls with
                // that URL get the same object and its running start and end.
                return Durations.GetOrAdd(url, u => new FrogDuration(u));
            }

            public void Start()
            {
                // Restarting clears an earlier End, so InSecond counts from this new start until
                // End is called again.
                _start = System.DateTime.UtcNow;
                _end = null;
            }

            public void End()
            {
                _end = System.DateTime.UtcNow;
            }

            public string URL()
            {
                return _url;
            }

            public int InSecond()
            {
                // Zero before any Start; once started and not yet ended, it measures up to now.
                if (_start == null) return 0;
                // The cast truncates, so an End 5.9 seconds after Start gives 5.
                return (int)((_end ?? System.DateTime.UtcNow) - _start.Value).TotalSeconds;
            }
        }
    }
}
