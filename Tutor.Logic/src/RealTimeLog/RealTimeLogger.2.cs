/*
 * Builds event records with common device, user and app fields, optionally writes them to a local
 * NLog logger, and buffers them in a shared static bag for batched upload. Each LogEvent call
 * queues a low-priority background work item that adds the record and counts it. Once 100 records
 * are pending, or a minute has passed since the last forced upload and records are waiting, that
 * work item calls Upload. Upload drains the bag, serializes the batch to JSON, gzips it and posts
 * it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Amib.Threading;
using Newtonsoft.Json;
using NLog;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.EngineWrapper;
using Tutor.Logic.API;
using Tutor.Logic.API.Base;
using Tutor.Logic.Ioc;
using Tutor.Foundation.Service;
using Tutor.Logic.Message;

namespace Tutor.Logic.RealTimeLog
{
    public class RealTimeLogger
    {
        /// <summary>
        /// Number of pending records that triggers an upload from the background work item.
        /// </summary>
        private static int _logUploadThreshold = 100;
        private static ConcurrentBag<Dictionary<string, string>> _tempLogStorage = new ConcurrentBag<Dictionary<string, string>>();

        /// <summary>
        /// Records added since the last threshold-triggered reset, changed only through
        /// Interlocked.
        /// </summary>
        private static int _pendingLogCount = 0;
        /// <summary>
        /// Millisecond UTC time of the last forced upload; starting at 0, the first call that finds
        /// stored records forces one.
        /// </summary>
        private static long _lastLogTimeStamp = 0;

        /// <summary>
        /// log an event locally and queue it for upload
        /// </summary>
        /// <param name="localLogger">try to log it locally using this logger, null is fine</param>
        public static void LogEvent(string url, Dictionary<string, string> parameters = null,
            Dictionary<string, string> valueParameters = null, RealTimeLogLevel level = RealTimeLogLevel.Info, Logger localLogger = null)
        {
            // Forces upload when at least 60,000 ms have passed and the bag already holds records,
            // e.g. last force at 1,000 and now 61,000 gives exactly 60,000, so it forces.
            var shouldForceUpload = TimeManager.UtcNowMillisecond - _lastLogTimeStamp >= 60 * 1000 && _tempLogStorage.Count > 0;
            if (shouldForceUpload)
            {
                // Moving the timestamp here stops later calls within the next minute from forcing
                // again.
                Interlocked.Exchange(ref _lastLogTimeStamp, TimeManager.UtcNowMillisecond);
            }

            var logItem = new Dictionary<string, string>
            {
                {"timestamp", TimeManager.UtcNowMillisecond.ToString()},
                {"productId", AppEnvironment.Product.ProductId.ToString()},
                {"url", url},
                {"userId", SafeIocContainer.GetInstance<IUserInfoService>()?.User.Id.ToString() ?? "0"},
                {"appVersion", AppEnvironment.AppVersion},
                {"globalDeviceID", AppEnvironment.GlobalDeviceId},
                {"net", AppEnvironment.NetworkType.GetEnumDescription()},
                {"level", ((int) level).ToString()},
                {"engineVersion", ConcurrentEngineTuple.GetEngineVersion()}
            };

            if (parameters != null)
            {
                // Caller parameters overwrite base fields with the same key, such as "url".
                parameters.ToList().ForEach(x => logItem[x.Key] = x.Value);
            }

            if (valueParameters == null)
            {
                valueParameters = new Dictionary<string, string>();
            }


            // The episode id goes into the serialized "value" JSON, not the top level; Add throws
            // if the caller already supplied "episodeId", and it writes into the caller's
            // dictionary.
            var episodeId = SafeIocContainer.GetInstance<IEpisodeService>()?.EpisodeDetail.Id ?? 0;
            if (episodeId > 0)
            {
                valueParameters.Add("episodeId", episodeId.ToString());
            }
            // Stays empty when there are no value parameters, so "value" is omitted and the local
            // line is just the url.
            var keyValueString = string.Empty;
            if (valueParameters.Count > 0)
            {
                keyValueString = JsonConvert.SerializeObject(valueParameters);
                logItem["value"] = keyValueString;
            }

            if (localLogger != null)
            {
                var localLogString = string.IsNullOrWhiteSpace(keyValueString)
                    ? url
                    : string.Format("{0} - {1}", url, keyValueString);
                // Levels other than Error, Warn and Info are written as Trace.
                switch (level)
                {
                    case RealTimeLogLevel.Error:
                        localLogger.Error(localLogString);
                        break;
                    case RealTimeLogLevel.Warn:
                        localLogger.Warn(localLogString);
                        break;
                    case RealTimeLogLevel.Info:
                        localLogger.Info(localLogString);
                        break;
                    default:
                        localLogger.Trace(localLogString);
                        break;
                }
            }

            // Storing and counting run on a pool thread, so the record may not be in the bag when
            // LogEvent returns.
            SmartThreadPoolManager.BackgroundWorkItemGroup.QueueWorkItem(() =>
            {
                _tempLogStorage.Add(logItem);
                var pendingCount = Interlocked.Increment(ref _pendingLogCount);
                if (pendingCount >= _logUploadThreshold || shouldForceUpload)
                {
                    // The counter is reset before uploading so the next batch counts from zero.
                    Interlocked.Exchange(ref _pendingLogCount, 0);
                    Upload();
                }
            }, WorkItemPriority.Lowest);
        }

        public static void Upload()
        {
            // Takes at most the count seen now; records added during the drain wait for a later
            // upload.
            var totalCount = _tempLogStorage.Count;
            var logs = new List<Dictionary<string, string>>();
            while (totalCount-- > 0)
            {
                Dictionary<string, string> log = null;
                // TryTake can fail if another Upload drains at the same time; the loop then simply
                // collects fewer records.
                if (_tempLogStorage.TryTake(out log))
                {
                    logs.Add(log);
                }
            }
            if (logs.Count == 0)
            {
                return;
            }

            // The batch is sent as one gzipped JSON array of dictionaries.
            var jsonString = JsonConvert.SerializeObject(logs);
            var api = new RealTimeLogApi();
            var data = GZip.Compress(jsonString);
            api.CompleteHandler = message =>
            {
            };

            api.StartPost(data, HttpResponseContentType.String);
        }
    }
}
