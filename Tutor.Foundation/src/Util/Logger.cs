/*
 * Builds two independent NLog setups, one for engine output and one for general output, each
 * writing to the console and to a dated log file. It hands them out through properties that
 * rate-limit by call site. Every read of EngineLogger or CommonLogger counts one hit against the
 * source file and line that made the read. Once a site is busy, the property returns a null logger
 * that silently drops the message. A one-second handler on the shared TimerCenter timer decays all
 * counters, so a site that goes quiet regains full logging.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets.Wrappers;
using Tutor.Foundation.File.Simple;

namespace Tutor.Foundation.Util
{
    public static class Logger
    {
        private const string ConsoleTargetLayout =
            @"${time} [${level:uppercase=true}] [${threadid:padding=3}] [${callsite:className=False:fileName=True:methodName=True:includeSourcePath=False}]: ${message}  ${exception:format=tostring}";

        public const string Formatter2 = "{0}: {1}";
        public const string Formatter3 = "{0}: {1} {2}";
        public const string Formatter4 = "{0}: {1} {2} {3}";

        private const string FileTargetLayout =
            @"${longdate}    -${threadid}    -${callsite:className=False:fileName=True:methodName=True:includeSourcePath=False}    -${level:uppercase=true}    -${message}  ${exception:format=tostring}";

        //light compress
        private static readonly int CompressLogLightThreshold;
        /// <summary>
        /// A call site's first CompressLogLightThreshold hits always log. Below
        /// CompressLogHeavyThreshold, only every CompressLogLightInterval-th hit logs; from that
        /// threshold on, only every CompressLogHeavyInterval-th hit logs.
        /// </summary>
        private static readonly int CompressLogLightInterval;

        //heavy compress
        private static readonly int CompressLogHeavyThreshold;
        private static readonly int CompressLogHeavyInterval;

        /// <summary>
        /// Hit count per call site, keyed by the source file path concatenated with the line
        /// number. It is incremented by property reads on any thread and decayed once a second by
        /// UpdateLogCounter.
        /// </summary>
        private static ConcurrentDictionary<string, int> logCounter = new ConcurrentDictionary<string, int>();

        //light reduce
        private static readonly int ReduceCountLightThreshold;
        /// <summary>
        /// Per-second decay: counts below ReduceCountLightThreshold reset to zero, counts below
        /// ReduceCountHeavyThreshold lose ReduceCountLightInterval, and higher counts lose
        /// ReduceCountHeavyInterval.
        /// </summary>
        private static readonly int ReduceCountHeavyThreshold;
        private static readonly int ReduceCountLightInterval;
        private static readonly int ReduceCountHeavyInterval;

        static Logger()
        {
            CompressLogLightThreshold = 20;
            CompressLogLightInterval = 50;
            CompressLogHeavyThreshold = 500;
            CompressLogHeavyInterval = 250;

            ReduceCountLightThreshold = 50;
            ReduceCountHeavyThreshold = 500;
            ReduceCountLightInterval = 50;
            ReduceCountHeavyInterval = 250;

            TargetFolder = FileHelper.GetLogFolder();

            ExeName = Path.GetFileName(AppDomain.CurrentDomain.SetupInformation.ApplicationName);

            // The date is stamped once at type initialization, so a process that runs past
            // midnight keeps writing to the files named for its start day.
            CommonLogFile = Path.Combine(TargetFolder, string.Format("{0}_{1:yyyy-MM-dd}.log", ExeName, TimeManager.Now));
            EngineLogFile = Path.Combine(TargetFolder, string.Format("{0}_engine_{1:yyyy-MM-dd}.log", ExeName, TimeManager.Now));
            SetupLogFile = Path.Combine(FileHelper.GetSetupLogFolder(), string.Format("setup_{0:yyyy-MM-dd}.log", TimeManager.Now));
            UpdateLogFile = Path.Combine(FileHelper.GetSetupLogFolder(), string.Format("update_{0:yyyy-MM-dd}.log", TimeManager.Now));
            UninstallLogFile = Path.Combine(FileHelper.GetSetupLogFolder(), string.Format("uninstall_{0:yyyy-MM-dd}.log", TimeManager.Now));

            var engineLogConfig = new LoggingConfiguration();

            var consoleForEngineTarget = new NLog.Targets.ColoredConsoleTarget
            {
                Layout = ConsoleTargetLayout
            };
            engineLogConfig.AddTarget("console", consoleForEngineTarget);
            // The console shows Info and above, while the file rule below accepts Trace and above,
            // so the file holds more detail than the console.
            var consoleLoggingRule = new LoggingRule("*", LogLevel.Info, consoleForEngineTarget);
            engineLogConfig.LoggingRules.Add(consoleLoggingRule);

            var fileForEngineTarget = new NLog.Targets.FileTarget
            {
                FileName = EngineLogFile,
                Layout = FileTargetLayout
            };
            var engineAsyncTargetWrapper = new AsyncTargetWrapper(fileForEngineTarget)
            {
                OverflowAction = AsyncTargetWrapperOverflowAction.Block,
                QueueLimit = 10000,
                BatchSize = 1000,
                TimeToSleepBetweenBatches = 0
            };
            engineLogConfig.AddTarget("asyncFile", engineAsyncTargetWrapper);
            var fileLoggingRule = new LoggingRule("*", LogLevel.Trace, engineAsyncTargetWrapper);
            engineLogConfig.LoggingRules.Add(fileLoggingRule);

            // Each logger gets its own LogFactory, so the engine and common configurations stay
            // separate and neither touches the global LogManager configuration.
            var engineLogFactory = new LogFactory(engineLogConfig);
            engineLogger = engineLogFactory.GetLogger("engine_log");

            var commonLogConfig = new LoggingConfiguration();

            var consoleTarget = new NLog.Targets.ColoredConsoleTarget
            {
                Layout = ConsoleTargetLayout
            };
            commonLogConfig.AddTarget("console", consoleTarget);
            var consoleCommonLoggingRule = new LoggingRule("*", LogLevel.Info, consoleTarget);
            commonLogConfig.LoggingRules.Add(consoleCommonLoggingRule);

            var fileTarget = new NLog.Targets.FileTarget
            {
                FileName = CommonLogFile,
                Layout = FileTargetLayout
            };
            var asyncTargetWrapper = new AsyncTargetWrapper(fileTarget)
            {
                OverflowAction = AsyncTargetWrapperOverflowAction.Block,
                QueueLimit = 10000,
                BatchSize = 1000,
                TimeToSleepBetweenBatches = 0
            };
            commonLogConfig.AddTarget("asyncFile", asyncTargetWrapper);
            var fileCommonLoggingRule = new LoggingRule("*", LogLevel.Trace, asyncTargetWrapper);
            commonLogConfig.LoggingRules.Add(fileCommonLoggingRule);

            var commonLogFactory = new LogFactory(commonLogConfig);
            commonLogger = commonLogFactory.GetLogger("common_log");

            // Hooks counter decay to the shared one-second timer; the handler therefore runs on a
            // thread-pool thread, concurrently with logging callers.
            TimerCenter.AddOneSecondElapsedHandler(UpdateLogCounter);
        }

        public static NLog.Logger EngineLogger
        {
            get
            {
                // Every read counts as one hit, even if the caller then logs nothing. A suppressed
                // read gets a null logger whose calls write nothing.
                if (CompressLog())
                    return engineLogger;

                return engineLogger.Factory.CreateNullLogger();
            }
        }

        public static NLog.Logger CommonLogger
        {
            get
            {
                if (CompressLog())
                    return commonLogger;

                return commonLogger.Factory.CreateNullLogger();
            }
        }

        private static NLog.Logger engineLogger;
        private static NLog.Logger commonLogger;

        private static readonly string TargetFolder;
        private static readonly string ExeName;
        public static readonly string CommonLogFile;
        public static readonly string EngineLogFile;
        public static readonly string SetupLogFile;
        public static readonly string UpdateLogFile;
        public static readonly string UninstallLogFile;

        public static void LogDebugStatistics()
        {
            // Each CommonLogger read in this method is its own call site, so each line is
            // throttled separately.
            CommonLogger.Info("Debug Statistics:");

            // Log info about memory
            var currentProcess = Process.GetCurrentProcess();
            CommonLogger.Info($@"Current memory usage:
                                    Private Bytes : {currentProcess.PrivateMemorySize64}
                                    Working Set : {currentProcess.WorkingSet64}
                                    Virtual Bytes : {currentProcess.VirtualMemorySize64}");

            // Log free space
            ulong freeBytes = 0;
            var path = FileHelper.GetTutorTempFolder();
            // The free-space line is written only when DriveFreeBytes reports success.
            if (DeviceUtil.DriveFreeBytes(path, out freeBytes))
                CommonLogger.Info($"Free space of driver {Path.GetPathRoot(path)} : {freeBytes:n0} Bytes");
        }

        /// <summary>
        /// Works on a snapshot of the keys so the dictionary can be modified while it is walked.
        /// Example: a site at 30 resets to 0, one at 120 drops to 70, and one at 600 drops to 350.
        /// A site reset to 0 then logs its next 20 hits again.
        /// </summary>
        private static void UpdateLogCounter(object sender, System.Timers.ElapsedEventArgs e)
        {
            var keys = new System.Collections.Generic.List<string>();
            keys.AddRange(logCounter.Keys);

            foreach (var k in keys)
            {
                logCounter.AddOrUpdate(k, 0, (key, v) =>
                {
                    if (v < ReduceCountLightThreshold)
                        v = 0;
                    else if (v >= ReduceCountLightThreshold && v < ReduceCountHeavyThreshold)
                        v -= ReduceCountLightInterval;
                    else
                        v -= ReduceCountHeavyInterval;

                    return v;
                });
            }
        }

        private static int CountAndCheckCompress(string file, int line)
        {
            var locationKey = file + line;
            // A new site starts at 1. The read below may already include hits added by other
            // threads in between.
            logCounter.AddOrUpdate(locationKey, 1, (existingKey, oldValue) => oldValue + 1);

            return logCounter[locationKey];
        }

        private static bool CompressLog()
        {
            var file = GetSourceFileName();
            var line = GetLineNum();
            var count = CountAndCheckCompress(file, line);

            var ret = false;
            // Example: hits 1 to 20 log; hits 21 to 499 log only at 50, 100 and so on up to 450;
            // from 500 on, only hits 500, 750, 1000 and so on log.
            if (count <= CompressLogLightThreshold)
                ret = true;
            else if (count < CompressLogHeavyThreshold && count % CompressLogLightInterval == 0)
                ret = true;
            else if (count >= CompressLogHeavyThreshold && count % CompressLogHeavyInterval == 0)
                ret = true;

            return ret;
        }

        private static int GetLineNum()
        {
            // Skipping one frame leaves CompressLog at index 0 and the EngineLogger or
            // CommonLogger getter at index 1, so frame 2 is the code that read the property. This
            // holds only while that exact call depth is kept. Without debug symbols the line
            // number is 0.
            var trace = new StackTrace(1, true);
            var frame = trace.GetFrame(2);
            var line = frame.GetFileLineNumber();
            return line;
        }

        private static string GetSourceFileName()
        {
            var trace = new StackTrace(1, true);
            var frame = trace.GetFrame(2);
            // Without debug symbols the file name is null, so every such site collapses onto the
            // same counter key.
            var file = frame.GetFileName();
            return file;
        }
    }
}
