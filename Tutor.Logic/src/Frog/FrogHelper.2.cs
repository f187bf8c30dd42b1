/*
 * Collects usage events in the global storage and uploads them in protobuf batches. AddFrogItem
 * stamps an event with environment, user and episode data, then inserts it on a background task
 * tracked by FrogTasks, and that task calls PostFrog once more than FrogUploadThreshold items are
 * stored. PostFrog passes only while the IsPosting flag is clear. It reads and drops every stored
 * item under StoreLock, groups them by user id, numbers them from the persisted seqId counter,
 * gzips each group and hands it to a FrogPoster. Each poster reports back through a handler that
 * saves the counter, puts a failed group back and waits on a barrier whose last arrival clears
 * IsPosting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tutor.Foundation.Proto.Frog;
using System.Threading;
using System.Threading.Tasks;
using Tutor.Foundation.Service;
using Tutor.Foundation.Bridge;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Newtonsoft.Json.Linq;
using Tutor.Foundation.Json;
using Tutor.Foundation.HTTP;
using Tutor.Logic.Ioc;
using Tutor.Logic.URL;
using System.Net.Http;

namespace Tutor.Logic.Frog
{
    public class FrogHelper
    {
        /// <summary>
        /// Compared with strict greater-than, so the 101st stored item starts a post, not the
        /// 100th.
        /// </summary>
        const int FrogUploadThreshold = 100;
        const string SeqIdKey = "com.tutor.frog.seqId";
        /// <summary>
        /// Read and written only through IsPosting; it is true from a successful
        /// CheckAndSetIsPostingIfNeeded until the barrier's phase ends or an empty store is found.
        /// </summary>
        static bool isPosting = false;

        /// <summary>
        /// Next sequence number to hand out; it stays 0 unless the static constructor finds a saved
        /// value.
        /// </summary>
        static long seqId = 0;

        static readonly object GetterAndSetterLock = new object();
        /// <summary>
        /// CheckLock makes the flag's test-and-set atomic, and StoreLock keeps storage puts apart
        /// from PostFrog's read-and-drop.
        /// </summary>
        static readonly object CheckLock = new object();
        static readonly object StoreLock = new object();

        static long PendingFrogCount
        {
            // Queried from storage on every access, without taking StoreLock.
            get { return Storage.StorageHelper.Global.Count<FrogItem>(); }
        }

        static bool IsPosting
        {
            get
            {
                lock (GetterAndSetterLock)
                {
                    return isPosting;
                }
            }
            set
            {
                lock (GetterAndSetterLock)
                {
                    isPosting = value;
                }
            }
        }

        static FrogHelper()
        {
            // Runs once before the class is first used; a null result leaves the counter at its
            // default 0.
            var seqIdInDB = Storage.StorageHelper.Global.GetValueForKey<long>(SeqIdKey);
            if (seqIdInDB != null)
            {
                seqId = (long)seqIdInDB;
            }
        }

        static FrogItem NewFrogItem()
        {
            // When the episode or user service is not registered, EpisodeId falls back to 0 and
            // UserId to the string "0".
            return new FrogItem()
            {
                Timestamp = TimeManager.UtcNowMillisecond,
                ProductId = AppEnvironment.Product.ProductId,
                Device = AppEnvironment.DeviceModel,
                DeviceId = AppEnvironment.DeviceId,
                GlobalDeviceId = AppEnvironment.GlobalDeviceId,
                NetworkType = (int)AppEnvironment.NetworkType,
                OsVersion = AppEnvironment.OsVersion,
                AppVersion = AppEnvironment.AppVersion,
                ScreenWidth = AppEnvironment.ScreenWidth,
                ScreenHeight = AppEnvironment.ScreenHeight,
                EpisodeId = SafeIocContainer.GetInstance<IEpisodeService>()?.EpisodeDetail.Id ?? 0,
                UserId = SafeIocContainer.GetInstance<IUserInfoService>()?.User.Id.ToString() ?? "0"
            };
        }

        /// <summary>
        /// The dictionary is stored as JSON text, and GeneratePostData parses it back into
        /// key-value pairs, so the indentation never reaches the upload.
        /// </summary>
        public static void AddFrogItem(string url, Dictionary<string, string> customParam) => AddFrogItem(url, 0,
            JsonHelper.ObjectToString(customParam, Newtonsoft.Json.Formatting.Indented));

        public static void AddFrogItem(string url, int duration = 0, string custom = null)
        {
            var item = NewFrogItem();
            item.Url = url;
            item.Duration = duration;
            item.Custom = custom;
            // -1 means not yet numbered; only the outgoing Entry receives a number, so an item
            // that is stored again gets a fresh number next time.
            item.SeqId = -1;

            // The insert, the threshold check and any upload run on a pool task, so the caller
            // never waits on storage or the network.
            FrogTasks.Add(Task.Factory.StartNew(() =>
            {
                InsertFrogItem(item);

                if (PendingFrogCount > FrogUploadThreshold)
                {
                    PostFrog();
                }

                FrogTasks.Cleanup();
            }));
        }

        static void InsertFrogItem(FrogItem item)
        {
            lock (StoreLock)
            {
                Storage.StorageHelper.Global.PutOne(item);
            }
        }

        static void InsertFrogItems(IEnumerable<FrogItem> items)
        {
            foreach (var item in items)
            {
                InsertFrogItem(item);
            }
        }

        public static void PostFrog()
        {
            // While a batch is posting, other callers return here and their items wait for a later
            // post.
            if (!CheckAndSetIsPostingIfNeeded(true))
            {
                return;
            }

            List<IGrouping<string, FrogItem>> frogGroups;
            lock (StoreLock)
            {
                // Reading and dropping under the same lock that inserts take means no item can
                // land between the two steps and be lost; from here on the batch lives only in
                // frogGroups.
                frogGroups = Storage.StorageHelper.Global.GetAll<FrogItem>().GroupBy(f => f.UserId).ToList();

                Storage.StorageHelper.Global.Drop<FrogItem>();
            }

            if (frogGroups.Count == 0)
            {
                // No barrier exists on this path, so the flag must be cleared here or posting
                // would stop for good.
                IsPosting = false;
                return;
            }

            // One participant per group. Each handler signals and then waits, and the post-phase
            // action runs once all have arrived; with 2 groups, the second report clears IsPosting
            // and releases both.
            Barrier syncBarrier = new Barrier(frogGroups.Count, barrier =>
            {
                IsPosting = false;
            });

            foreach (var group in frogGroups)
            {
                var body = GeneratePostData(group);
                byte[] bytes;
                using (MemoryStream memory = new MemoryStream())
                {
                    ProtoBuf.Serializer.Serialize(memory, body);
                    byte[] buffer = new byte[memory.Length];
                    // Serialize leaves the position at the end of the stream, so it is rewound
                    // before the bytes are copied out for GZip.
                    memory.Position = 0;
                    memory.Read(buffer, 0, buffer.Length);
                    bytes = GZip.Compress(buffer);
                }

                var poster = new FrogPoster
                {
                    CompleteHandler = () =>
                    {
                        // The counter is saved on both outcomes, since its numbers were already
                        // used when the PostData was built.
                        StorageSeqId();
                        syncBarrier.SignalAndWait();
                    },
                    FailureHandler = () =>
                    {
                        StorageSeqId();
                        // The failed group goes back into storage, so a later PostFrog sends it
                        // again.
                        InsertFrogItems(group);
                        syncBarrier.SignalAndWait();
                    }
                };

                // Returns without waiting for the send; a handler runs later on a continuation
                // thread.
                poster.PostFrogAsync(bytes);
            }
        }

        static PostData GeneratePostData(IGrouping<string, FrogItem> group)
        {
            var body = new PostData
            {
                Entries = new List<Entry>()
            };

            // A key that does not parse, including a null key, leaves userId at 0.
            long.TryParse(group.Key, out long userId);

            var items = group.ToList();

            var header = new Header
            {
                UserId = userId,
                Device = 4,
                DeviceId = items[0].GlobalDeviceId,
                OsVersion = items[0].OsVersion,
                AppVersion = items[0].AppVersion,
                Model = string.Empty,
                Manufacturer = string.Empty,
                Operator = string.Empty,
                PhoneNumber = string.Empty,
                ScreenSize = 0.0,
                ScreenWidth = items[0].ScreenWidth,
                ScreenHeight = items[0].ScreenHeight,
                Imei = string.Empty
            };

            body.Head = header;

            foreach (var item in items)
            {
                var keyValues = new List<KeyValue>();
                if (item.Custom != null)
                {
                    // Each property of the Custom JSON object becomes one KeyValue, with its value
                    // cast to string.
                    var des = JsonHelper.StringToObject<JObject>(item.Custom);
                    if (des != null)
                    {
                        foreach (var kvp in des)
                        {
                            var keyValue = new KeyValue
                            {
                                Key = kvp.Key,
                                Value = (string)kvp.Value
                            };

                            keyValues.Add(keyValue);
                        }
                    }
                }

                // EpisodeId and Duration are added only when above 0.
                if (item.EpisodeId > 0)
                {
                    keyValues.Add(new KeyValue()
                    {
                        Key = "EpisodeId",
                        Value = item.EpisodeId.ToString()
                    });
                }

                if (item.Duration > 0)
                {
                    keyValues.Add(new KeyValue()
                    {
                        Key = "Duration",
                        Value = item.Duration.ToString()
                    });
                }

                body.Entries.Add(new Entry()
                {
                    ProductId = item.ProductId,
                    Timestamp = item.Timestamp,
                    SeqId = item.SeqId == -1 ? seqId++ : item.SeqId,
                    Url = item.Url,
                    Net = item.NetworkType,
                    KeyValues = keyValues
                });
            }

            return body;
        }

        static void StorageSeqId()
        {
            // Persisted so the static constructor can resume numbering on the next run.
            Storage.StorageHelper.Global.PutKeyValue(SeqIdKey, seqId);
        }

        static bool CheckAndSetIsPostingIfNeeded(bool value)
        {
            lock (CheckLock)
            {
                // Returns false without any change while a post runs; otherwise it sets the flag
                // and returns true, all under CheckLock, so two callers cannot both pass.
                if (IsPosting)
                {
                    return false;
                }
                IsPosting = value;
                return true;
            }
        }
    }

    public class FrogPoster
    {
        public Action CompleteHandler { get; set; }
        public Action FailureHandler { get; set; }

        private HttpHasBodyRequestor _requestor;
        public void PostFrogAsync(byte[] body)
        {
            // A new requestor is built for each send, with verbose logging off.
            _requestor = new HttpHasBodyRequestor(HttpMethod.Post, new HttpRequestorConfiguration()
            {
                VerboseLogging = false,
            });

            try
            {
                var task = _requestor.SendBytesAsync(UrlFactory.GetFrogUrl(), body, contentType: "application/x-protobuf;charset=utf-8");
                // A faulted send goes to FailureHandler. A non-success status makes
                // EnsureSuccessStatusCode throw and also reaches FailureHandler, and so does a
                // canceled send, whose Result throws. Only a success status calls CompleteHandler.
                task.ContinueWith(t =>
                {
                    if (t.Exception != null)
                    {
                        Logger.CommonLogger.Error(t.Exception, "FrogHelper");
                        FailureHandler?.Invoke();
                        return;
                    }

                    try
                    {
                        t.Result.EnsureSuccessStatusCode();
                    }
                    catch (Exception e)
                    {
                        Logger.CommonLogger.Error(e, "FrogHelper");
                        FailureHandler?.Invoke();
                        return;
                    }

                    CompleteHandler?.Invoke();
                });
                task.IgnoreExceptions();
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Error(e, "FrogHelper");
                // Failure is reported on a pool thread rather than inline, because the handler
                // blocks in SignalAndWait and would otherwise stall PostFrog's loop before the
                // remaining groups are posted.
                Task.Run(() => FailureHandler?.Invoke());
            }
        }
    }
}
