/*
 * Measures the time since construction, or since the previous Stop call, and returns it in
 * milliseconds as text; Stop restarts the watch, so each call reports one interval.
 */
using System.Diagnostics;


namespace Tutor.Foundation.Util
{
    public class StatisticUtil
    {
        public const string UrlPrefix = "/Statistic";

        public const string Key = "UsedTime";

        private Stopwatch _watch = new Stopwatch();
        public StatisticUtil()
        {
            _watch.Start();
        }

        public string Stop()
        {
            _watch.Stop();
            var time = _watch.ElapsedMilliseconds;
            _watch.Restart();
            return string.Format($"{time}");
        }
    }
}
