/*
 * Collects usage events, writes each one to an optional NLog logger, and hands it to a
 * lowest-priority background work item that adds it to an in-memory bag. An upload starts when 100
 * events are pending, or when at least 60 seconds have passed since the last forced upload and
 * events are waiting. The upload drains the bag, serializes it to a JSON array, gzip-compresses it
 * and posts it through RealTimeLogApi. Completion callbacks given with events are kept in a
 * separate bag and run when a post completes. The static LogEvent and Upload forward to the shared
 * Instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Amib.Threading;
using Newtonsoft.Json;
using NLog;
using Tutor.EngineWrapper;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Service;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.API;
using Tutor.Logic.API.Base;
using Tutor.Logic.Ioc;
using Tutor.Logic.Storage;

namespace Tutor.Logic.RealTimeLog
{
    public class RealTimeLogger : IRealTimeLogger
    {
        /// <summary>
        /// The number of pending events that triggers an upload.
        /// </summary>
        private int _logUploadThreshold = 100;
        private int _pendingLogCount;
        /// <summary>
        /// Time of the last forced upload, in UTC milliseconds. It starts at 0, so the first call
        /// that finds buffered events always forces an upload.
        /// </summary>
        private long _lastLogTimeStamp;
        private ConcurrentBag<Dictionary<string, string>> _tempLogStorage = new ConcurrentBag<Dictionary<string, string>>();

        /// <summary>
        /// Callbacks are not tied to their own events: whichever ones are in this bag when any post
        /// completes are run.
        /// </summary>
        private ConcurrentBag<Action> _completeHandlers = new ConcurrentBag<Action>();

        public static void LogEvent(string url, Dictionary<string, string> parameters = null,
            Dictionary<string, string> valueParameters = null, RealTimeLogLevel level = RealTimeLogLevel.Info,
            NLog.Logger logger = null, Dictionary<string, string> payload = null, NLog.Logger sourceType = null, Action completeHandler = null)
        {
            Instance.InstanceLogEvent(url, parameters, valueParameters, payload, level, logger ?? sourceType, completeHandler);
        }

        public static void LogEvent(string url, Dictionary<string, string> parameters,
            Dictionary<string, string> valueParameters, Dictionary<string, string> webAppParameters,
            RealTimeLogLevel level = RealTimeLogLevel.Info, NLog.Logger localLogger = null, Action completeHandler = null)
        {
            Instance.InstanceLogEvent(url, parameters, valueParameters, webAppParameters, level, localLogger, completeHandler);
        }

        public void InstanceLogEvent(string url, Dictionary<string, string> parameters = null,
            Dictionary<string, string> valueParameters = null, Dictionary<string, string> webAppParameters = null,
            RealTimeLogLevel level = RealTimeLogLevel.Info, NLog.Logger localLogger = null, Action completeHandler = null)
        {
            // Evaluated on the caller's thread before this event is queued, so Count reflects
            // earlier events only. Example: the last stamp is 1,000,000 and a call at 1,060,000
            // finds 3 buffered events, so it forces an upload and stores 1,060,000.
            var shouldForceUpload = TimeManager.UtcNowMillisecond - _lastLogTimeStamp >= 60 * 1000 &&
                _tempLogStorage.Count > 0; // 60 seconds
            if (shouldForceUpload)
            {
                Interlocked.Exchange(ref _lastLogTimeStamp, TimeManager.UtcNowMillisecond);
            }

            // userId falls back to the last stored login id when no user service is registered,
            // and episodeId falls back to "0" when there is no episode service.
            var logItem = new Dictionary<string, string>
            {
                {"timestamp", TimeManager.UtcNowMillisecond.ToString()},
                {"productId", AppEnvironment.Product.ProductId.ToString()},
                {"url", url},
                {"userId", SafeIocContainer.GetInstance<IUserInfoService>()?.User.Id.ToString() ?? StorageHelper.LastLoginUserId.ToString()},
                {"appVersion", AppEnvironment.AppVersion},
                {"globalDeviceID", AppEnvironment.GlobalDeviceId},
                {"net", AppEnvironment.NetworkType.GetEnumDescription() },
                {"level", ((int)level).ToString() },
                {"engineVersion", ConcurrentEngineTuple.GetEngineVersion()},
                {"episodeId", SafeIocContainer.GetInstance<IEpisodeService>()?.EpisodeDetail.Id.ToString() ?? "0"},
            };

            if (parameters != null)
            {
                // Caller parameters overwrite the standard fields that share a key. For example, a
                // "url" parameter replaces the url recorded above.
                parameters.ToList().ForEach(x => logItem[x.Key] = x.Value);
            }

            // Builds the text for the local logger: the url, then " - " and the JSON of each
            // non-empty dictionary in this order: parameters, values, web-app. Example: "/a -
            // {"k":"v"}".
            var content = url;
            if (parameters?.Count > 0)
            {
                var parameterStr = JsonConvert.SerializeObject(parameters);
                content += " - " + parameterStr;
            }

            if (valueParameters?.Count > 0)
            {
                var valueStr = JsonConvert.SerializeObject(valueParameters);
                logItem["value"] = valueStr;
                content += " - " + valueStr;
            }

            if (webAppParameters?.Count > 0)
            {
                var webAppLog = JsonConvert.SerializeObject(webAppParameters);
                logItem["webAppLog"] = webAppLog;
                content += " - " + webAppLog;
            }

            if (localLogger != null)
            {
                // Levels other than Error, Warn and Info are written at Trace.
                switch (level)
                {
                    case RealTimeLogLevel.Error:
                        localLogger.Error(content);
                        break;
                    case RealTimeLogLevel.Warn:
                        localLogger.Warn(content);
                        break;
                    case RealTimeLogLevel.Info:
                        localLogger.Info(content);
                        break;
                    default:
                        localLogger.Trace(content);
                        break;
                }
            }

            // Storage, counting and the threshold check all happen on a background worker at the
            // lowest priority, so the caller never waits for an upload.
            SmartThreadPoolManager.BackgroundWorkItemGroup.QueueWorkItem(() =>
            {
                _tempLogStorage.Add(logItem);
                // The callback is stored before the counter is raised, so an upload triggered by
                // this event can already run it.
                if (completeHandler != null) _completeHandlers.Add(completeHandler);
                var pendingCount = Interlocked.Increment(ref _pendingLogCount);
                if (pendingCount >= _logUploadThreshold || shouldForceUpload)
                {
                    // The upload takes every buffered event, so the counter goes back to 0.
                    Interlocked.Exchange(ref _pendingLogCount, 0);
                    InstanceUpload();
                }
            }, WorkItemPriority.Lowest);
        }

        public static void Upload()
        {
            Instance.InstanceUpload();
        }

        public void InstanceUpload()
        {
            // Takes only as many items as were present at the start. Items added during the drain
            // wait for the next upload, and a TryTake that fails is simply skipped.
            var count = _tempLogStorage.Count;
            var logList = new List<Dictionary<string, string>>();
            while (count-- > 0)
            {
                Dictionary<string, string> temp = null;
                if (_tempLogStorage.TryTake(out temp))
                {
                    logList.Add(temp);
                }
            }

            // When nothing is drained, no request is made and stored callbacks stay queued.
            if (logList.Count == 0) return;

            // The whole batch is sent as one compressed JSON array in a single request body.
            var data = GZip.Compress(JsonConvert.SerializeObject(logList));
            var api = new RealTimeLogApi();
            api.CompleteHandler = (message) =>
            {
                // Runs only the callbacks present when the post completes. Callbacks added
                // afterwards wait for a later post.
                var handlerCount = _completeHandlers.Count;
                while (handlerCount-- > 0)
                {
                    Action handler = null;
                    if (_completeHandlers.TryTake(out handler) && handler != null)
                    {
                        handler();
                    }
                }
            };

            api.StartPost(data, HttpResponseContentType.String);
        }

        /// <summary>
        /// The single shared instance behind the static LogEvent and Upload.
        /// </summary>
        public static RealTimeLogger Instance { get; } = new RealTimeLogger();
    }
}
