/*
 * Queues usage events in a local LiteDB store and uploads them in batches. AddFrogItem stamps each
 * event with environment, user and episode details and stores it on a background task tracked by
 * FrogTasks. Once more than FrogUploadThreshold items are stored, PostFrog takes them all out and
 * groups them by user id. Each group becomes a numbered protobuf PostData, is gzipped and goes to
 * its own FrogPoster. Every group persists the sequence counter when it reports back, a failed
 * group is stored again, and a barrier clears the posting flag only after all groups have
 * reported, so only one batch is in flight at a time.
 */
using LiteDB;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.Frog;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Ioc;
using Tutor.Logic.Storage;

namespace Tutor.Logic.Frog
{
    public class FrogHelper
    {
        /// <summary>
        /// Compared with strict greater-than, so a post starts when the 101st item is stored, not
        /// the 100th.
        /// </summary>
        private const int FrogUploadThreshold = 100;

        /// <summary>
        /// Database key under which the next sequence number is kept between runs.
        /// </summary>
        private const string SeqIdKey = "com.tutor.frog.seqId";

        /// <summary>
        /// Backing field of IsPosting; it is set by a successful CheckAndSetIsPostingIfNeeded(true)
        /// and cleared when the batch ends.
        /// </summary>
        private static bool isPosting;

        /// <summary>
        /// Next sequence number to hand out; only GeneratePostData advances it, and StorageSeqId
        /// writes it back.
        /// </summary>
        private static long seqId;

        private static readonly object FrogDbLock = new object();

        /// <summary>
        /// Set by the PIN-code entry, where no user or episode service is registered; used when
        /// the services are absent.
        /// </summary>
        public static string UserId { get; set; }

        public static int EpisodeId { get; set; }

        /// <summary>
        /// Runs once before the class is first used and restores the counter; when the lookup
        /// returns null, seqId keeps its default of 0.
        /// </summary>
        static FrogHelper()
        {
            var savedSeqId = StorageHelper.FrogDb.GetValueForKey<long>(SeqIdKey);
            if (savedSeqId != null)
            {
                seqId = savedSeqId.Value;
            }
        }

        /// <summary>
        /// Without an episode service EpisodeId is the static EpisodeId; without a user service UserId
        /// is the static UserId, or else the stored last-login id.
        /// </summary>
        private static FrogItem NewFrogItem()
        {
            var item = new FrogItem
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
                EpisodeId = SafeIocContainer.GetInstance<IEpisodeService>()?.EpisodeDetail.Id ?? EpisodeId

            };
            // login前的frog LastLoginUserId为null, 用保存的LastLoginUserId
            item.UserId = SafeIocContainer.GetInstance<IUserInfoService>()?.User.Id.ToString() ?? UserId ??
                          StorageHelper.LastLoginUserId.ToString();
            return item;
        }

        /// <summary>
        /// SeqId -1 marks the event as not yet numbered. The insert, the threshold check and any
        /// upload run on a thread-pool task, so the caller does not wait on the database or the
        /// network.
        /// </summary>
        public static void AddFrogItem(string url, int duration = 0, string custom = null)
        {
            var item = NewFrogItem();
            item.Url = url;
            item.Duration = duration;
            item.Custom = custom;
            item.SeqId = -1;
            FrogTasks.Add(Task.Factory.StartNew(() =>
            {
                InsertFrogItem(item);
                // The count includes items put back after a failed upload; PostFrog returns at
                // once if a batch is already posting.
                if (PendingFrogCount > FrogUploadThreshold)
                {
                    PostFrog();
                }
                // This task is still running at this point, so it is not removed here; a later
                // Cleanup call drops it.
                FrogTasks.Cleanup();
            }));
        }

        /// <summary>
        /// Custom parameters are stored as JSON text, and GeneratePostData parses that text back
        /// into key-value pairs, so the indented formatting never reaches the upload.
        /// </summary>
        public static void AddFrogItem(string url, Dictionary<string, string> customParam)
        {
            AddFrogItem(url, 0, JsonHelper.ObjectToString(customParam, Newtonsoft.Json.Formatting.Indented));
        }

        /// <summary>
        /// If the put throws, the whole database is dropped and the put is tried once more; a
        /// second exception escapes to the calling task.
        /// </summary>
        private static void InsertFrogItem(FrogItem item)
        {
            lock (FrogDbLock)
            try
            {
                StorageHelper.FrogDb.PutOne(item);
            }
            catch (Exception e)
            {
                StorageHelper.FrogDb.DropDb();
                CommonLogger.Debug(e, "frogdb corrupts, drop old and new another");
                StorageHelper.FrogDb.PutOne(item);
            }
        }

        /// <summary>
        /// Puts a failed group back. The items still carry SeqId -1, because only the uploaded
        /// Entry got a number, so they are numbered again on the next post.
        /// </summary>
        private static void InsertFrogItems(IEnumerable<FrogItem> items)
        {
            foreach (var item in items)
            {
                InsertFrogItem(item);
            }
        }

        /// <summary>
        /// Counts every stored FrogItem and is read fresh on each call.
        /// </summary>
        private static long PendingFrogCount => StorageHelper.FrogDb.Count<FrogItem>();

        private static readonly object GetterAndSetterLock = new object();
        /// <summary>
        /// Each read and each write is locked on its own, but a read followed by a write is not
        /// atomic; CheckAndSetIsPostingIfNeeded adds CheckLock around the pair.
        /// </summary>
        private static bool IsPosting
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

        /// <summary>
        /// Guards the test-and-set in CheckAndSetIsPostingIfNeeded.
        /// </summary>
        readonly static object CheckLock = new object();
        /// <summary>
        /// Uploads everything stored, one request per user id. Only one call gets past the flag at
        /// a time. The flag stays set until the barrier's post-phase action clears it, or until an
        /// early return on an empty or unreadable store.
        /// </summary>
        public static void PostFrog()
        {

            if (!CheckAndSetIsPostingIfNeeded(true)) return;


            List<IGrouping<string, FrogItem>> frogGroups = null;        // userId => frogs
            try
            {
                // Reading and dropping run together under FrogDbLock, which inserts also take.
                // From here on, the batch lives only in frogGroups until a FailureHandler stores a
                // group again.
                lock (FrogDbLock)
                {
                    frogGroups = StorageHelper.FrogDb.GetAll<FrogItem>().GroupBy(f => f.UserId).ToList();
                    StorageHelper.FrogDb.Drop<FrogItem>();
                }
            }
            catch (Exception e)
            {
                // A read or drop failure is treated as a corrupt store: the database is dropped,
                // nothing is uploaded this round, and the flag is cleared so a later call can
                // post.
                StorageHelper.FrogDb.DropDb();
                CommonLogger.Debug(e, "frogdb corrupts, drop old and new another");
                IsPosting = false;
                return;
            }

            if (frogGroups == null || frogGroups.Count == 0)
            {
                IsPosting = false;
                return;
            }

            // There is one participant per user group. Every handler signals and waits, so each
            // blocks until all groups have reported; then the post-phase action clears IsPosting.
            // With 3 groups, the third completion or failure releases all three and ends the
            // batch.
            var syncBarrier = new Barrier(frogGroups.Count, barrier => IsPosting = false);
            var remaining = frogGroups.Count;
            foreach (var group in frogGroups)
            {
                var d = GeneratePostData(group);

                byte[] compressdData;
                using (var stream = new MemoryStream())
                {
                    // Serialize leaves the stream at its end, so it is rewound before its bytes
                    // are copied out for GZip.
                    Serializer.Serialize(stream, d);
                    byte[] buf = new byte[stream.Length];
                    stream.Position = 0;
                    stream.Read(buf, 0, buf.Length);
                    compressdData = GZip.Compress(buf);
                }


                new FrogPoster
                {
                    CompleteHandler = () =>
                    {
                        // The counter is persisted on success and on failure alike, because its
                        // numbers were used up when the PostData was built.
                        StorageSeqId();
                        syncBarrier.SignalAndWait();
                        if (Interlocked.Decrement(ref remaining) == 0) syncBarrier.Dispose();
                    },
                    FailureHandler = () =>
                    {
                        StorageSeqId();
                        // The failed group goes back into the store, so the next PostFrog sends it
                        // again.
                        InsertFrogItems(group);
                        syncBarrier.SignalAndWait();
                        if (Interlocked.Decrement(ref remaining) == 0) syncBarrier.Dispose();
                    }
                }.PostFrogAsync(compressdData);
            }
        }

        /// <summary>
        /// GroupBy never yields an empty group, so items[0] always exists and supplies the shared
        /// Header fields; every item then becomes one Entry.
        /// </summary>
        private static PostData GeneratePostData(IGrouping<string, FrogItem> group)
        {
            var result = new PostData
            {
                Entries = new List<Entry>()
            };
            long userId;
            var items = group.ToList();
            // A key that does not parse, including a null key, leaves userId at 0.
            long.TryParse(group.Key, out userId);
            result.Head = new Header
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
                ScreenSize = 0,
                ScreenWidth = items[0].ScreenWidth,
                ScreenHeight = items[0].ScreenHeight,
                Imei = string.Empty
            };

            foreach (var frogItem in items)
            {

                var keyValues =
                    new List<KeyValue>();

                // Custom holds a JSON object, and each of its properties becomes a KeyValue with
                // the value cast to string.
                if (frogItem.Custom != null)
                {
                    var customObject = JsonHelper.StringToObject<JObject>(frogItem.Custom);
                    if (customObject != null)
                    {
                        foreach (var kvp in customObject)
                        {
                            var keyValue = new KeyValue { Key = kvp.Key, Value = (string)kvp.Value };
                            keyValues.Add(keyValue);
                        }
                    }
                }

                // EpisodeId and Duration are added only when above 0, and a null also fails the
                // comparison. Example: Custom {"a":"1"}, EpisodeId 7 and Duration 0 give a=1, then
                // EpisodeId=7.
                if (frogItem.EpisodeId > 0)
                {
                    keyValues.Add(new KeyValue
                    {
                        Key = "EpisodeId",
                        Value = frogItem.EpisodeId.ToString()
                    });
                }
                if (frogItem.Duration > 0)
                {
                    keyValues.Add(new KeyValue
                    {
                        Key = "Duration",
                        Value = frogItem.Duration.ToString()
                    });
                }

                // A SeqId of -1 takes the current counter and advances it. With seqId at 41, three
                // new items get 41, 42 and 43, leaving 44 for StorageSeqId to save.
                result.Entries.Add(new Entry
                {
                    ProductId = frogItem.ProductId,
                    Timestamp = frogItem.Timestamp,
                    SeqId = frogItem.SeqId == -1 ? seqId++ : frogItem.SeqId,
                    Url = frogItem.Url,
                    Net = frogItem.NetworkType,
                    KeyValues = keyValues
                });
            }
            return result;
        }

        /// <summary>
        /// Saves the counter under SeqIdKey so the static constructor can restore it on the next
        /// run.
        /// </summary>
        private static void StorageSeqId()
        {
            StorageHelper.FrogDb.PutKeyValue(SeqIdKey, seqId);
        }

        /// <summary>
        /// Returns false without any change while a post is running. Otherwise it sets the flag and
        /// returns true, both under CheckLock, so two callers cannot both pass.
        /// </summary>
        private static bool CheckAndSetIsPostingIfNeeded(bool value)
        {
            lock (CheckLock)
            {
                if (IsPosting) return false;
                IsPosting = value;
                return true;
            }
        }

    }

    /// <summary>
    /// Event record as kept in the local database. Only members marked with JsonProperty are
    /// serialized, and Id satisfies IHasId.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class FrogItem : IHasId
    {
        [JsonProperty("Id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        [JsonProperty("Timestamp", NullValueHandling = NullValueHandling.Ignore)]
        public long Timestamp { get; set; }

        [JsonProperty("ProductId", NullValueHandling = NullValueHandling.Ignore)]
        public int ProductId { get; set; }

        [JsonProperty("Url", NullValueHandling = NullValueHandling.Ignore)]
        public string Url { get; set; }

        /// <summary>
        /// Nullable, so a null EpisodeId is left out of the JSON; the 0 set by NewFrogItem is still
        /// written.
        /// </summary>
        [JsonProperty("EpisodeId", NullValueHandling = NullValueHandling.Ignore)]
        public int? EpisodeId { get; set; }

        [JsonProperty("Duration", NullValueHandling = NullValueHandling.Ignore)]
        public int? Duration { get; set; }

        [JsonProperty("UserId", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get; set; }

        [JsonProperty("Device", NullValueHandling = NullValueHandling.Ignore)]
        public string Device { get; set; }

        [JsonProperty("DeviceId", NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceId { get; set; }

        [JsonProperty("GlobalDeviceId", NullValueHandling = NullValueHandling.Ignore)]
        public string GlobalDeviceId { get; set; }

        [JsonProperty("OsVersion", NullValueHandling = NullValueHandling.Ignore)]
        public string OsVersion { get; set; }

        [JsonProperty("AppVersion", NullValueHandling = NullValueHandling.Ignore)]
        public string AppVersion { get; set; }

        [JsonProperty("ScreenWidth", NullValueHandling = NullValueHandling.Ignore)]
        public int ScreenWidth { get; set; }

        [JsonProperty("ScreenHeight", NullValueHandling = NullValueHandling.Ignore)]
        public int ScreenHeight { get; set; }

        [JsonProperty("NetworkType", NullValueHandling = NullValueHandling.Ignore)]
        public int NetworkType { get; set; }

        [JsonProperty("Custom", NullValueHandling = NullValueHandling.Ignore)]
        public string Custom { get; set; }

        /// <summary>
        /// AddFrogItem sets -1, meaning no number yet; GeneratePostData numbers the outgoing Entry,
        /// never this record.
        /// </summary>
        [JsonProperty("SeqId", NullValueHandling = NullValueHandling.Ignore)]
        public long SeqId { get; set; }
    }
}
