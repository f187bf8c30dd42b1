/*
 * Forwards each engine log line to the real-time logger as a /live/liveClient event, with the text
 * under log_msg, after mapping the engine's numeric level.
 */
using System.Collections.Generic;
using Tutor.EngineWrapper;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Util;
using Tutor.Logic.RealTimeLog;

namespace Tutor.Logic.Live
{
    public class LoggerDelegate : BaseLoggerDelegate
    {
        public override void Log(int logLevel, CppString logMsg)
        {
            // Levels 1 and 2 become DEBUG, 3 becomes INFO, and 4 and 5 become ERROR; any other
            // number, such as 0 or 6, keeps this ERROR default.
            RealTimeLogLevel level = RealTimeLogLevel.ERROR;
            switch (logLevel)
            {
                case 1:
                case 2:
                    level = RealTimeLogLevel.DEBUG;
                    break;
                case 3:
                    level = RealTimeLogLevel.INFO;
                    break;
                case 4:
                case 5:
                    level = RealTimeLogLevel.ERROR;
                    break;
            }
            RealTimeLogger.LogEvent("/live/liveClient", new Dictionary<string, string> { { "log_msg", (string)logMsg }}, null, null, level, Logger.EngineLogger);
        }
    }
}
