/*
 * Stores typed documents and key/value entries in a single LiteDB file, and confines every use of
 * the database handle to the thread that created the object. Deriving from DependencyObject binds
 * the instance to that thread's Dispatcher. The Db property and ReInitDb call VerifyAccess and
 * throw when used from another thread. Public operations go through EnsureAccess, which runs the
 * work directly on the owning thread or marshals it there with Dispatcher.Invoke, and results are
 * written into captured locals that are returned after the blocking call finishes. Writes catch
 * only disk-full IOExceptions and log them as warnings; other exceptions are not caught here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using LiteDB;
using Newtonsoft.Json;
using Tutor.Foundation.Extensions;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Util;

namespace Tutor.Logic.Storage
{
    public class DocumentDb : DependencyObject
    {
        private const string KeyValueName = "keyvalue";
        /// <summary>
        /// HResult that the write methods treat as disk full; only IOExceptions carrying exactly
        /// this code are caught and logged.
        /// </summary>
        private const int DiskFullHResult = -2147024784;

        /// <summary>
        /// Default file name; the constructor replaces it only when given a non-empty name.
        /// </summary>
        protected readonly string DbName = "tutor.db";
        /// <summary>
        /// Type names are embedded in the JSON so GetObjectForKey restores the stored concrete
        /// type; writes and reads must share these settings.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSerializerSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All
        };

        /// <summary>
        /// Created on first Db access and set back to null by DropDb; touched only on the owning
        /// thread.
        /// </summary>
        private LiteDatabase _db;

        /// <summary>
        /// A null or empty name keeps "tutor.db".
        /// </summary>
        public DocumentDb(string dbName = "")
        {
            if (!string.IsNullOrEmpty(dbName))
                DbName = dbName;
        }

        /// <summary>
        /// VerifyAccess throws InvalidOperationException when called off the owning thread, so the
        /// lazy open needs no lock: only one thread can ever reach it.
        /// </summary>
        private LiteDatabase Db
        {
            get
            {
                VerifyAccess();
                if (_db == null)
                    _db = new LiteDatabase(GetDatabasePath());
                return _db;
            }
        }

        /// <summary>
        /// Must be called on the owning thread; it disposes the current handle before opening a new
        /// one on the same path.
        /// </summary>
        protected void ReInitDb()
        {
            VerifyAccess();
            _db?.Dispose();
            _db = new LiteDatabase(GetDatabasePath());
        }

        /// <summary>
        /// Disposes and clears the handle first so the file is no longer held open, then deletes
        /// it; the next Db access opens a new, empty database. The log line reports whether the
        /// main file still exists.
        /// </summary>
        public void DropDb()
        {
            EnsureAccess(() =>
            {
                if (_db != null)
                {
                    _db.Dispose();
                    _db = null;
                }
                FileHelper.TryDeleteFile(GetDatabasePath());
                string msg = File.Exists(GetDatabasePath()) ? "Failed" : "Success";
                Logger.CommonLogger.Info($"Drop Lite Database {msg}: {GetDatabasePath()}");
            });
        }

        /// <summary>
        /// Runs action on the thread that owns this object. With blocking true the caller waits
        /// until it finishes, which is what lets the methods below read their captured results
        /// afterwards. With false the action is only queued, and the caller returns before it runs.
        /// </summary>
        protected void EnsureAccess(Action action, bool blocking = true)
        {
            if (CheckAccess())
            {
                action();
            }
            else
            {
                if (blocking)
                    Dispatcher.Invoke(action);
                else
                    Dispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// Virtual so a subclass can relocate the file; CreateDirectory does nothing when the
        /// folder already exists.
        /// </summary>
        protected virtual string GetDatabasePath()
        {
            string folder = FileHelper.GetDatabaseFolder();
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, DbName);
        }

        /// <summary>
        /// Derives the collection name from the type: lowercase full name, "+" of nested types
        /// replaced by "_", namespace parts cut to their first letter. Example:
        /// Tutor.Logic.Model.Lesson with documentIndex 2 becomes "t_l_m_lesson_2", and a nested
        /// Tutor.Logic.Outer+Inner becomes "t_l_outer_inner". Names over 60 characters throw
        /// ArgumentException.
        /// </summary>
        protected string GetDocumentName<T>(int? documentIndex = null) where T : IHasId
        {
            var keys = typeof(T).ToString().ToLower().Replace("+", "_").Split('.');
            var sb = new StringBuilder();
            if (keys.Length > 1)
            {
                for (var i = 0; i < keys.Length - 1; i++)
                {
                    sb.Append(keys[i][0]);
                    sb.Append('_');
                }
                sb.Append(keys.Last());
            }
            else
            {
                sb.Append(keys[0]);
            }

            if (documentIndex != null)
            {
                sb.Append('_');
                sb.Append(documentIndex);
            }

            if (sb.Length > 60)
            {
                throw new ArgumentException($"Name too long: {nameof(T)}");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Per-table key/value collections carry a prefix; table "cache" becomes "keyvalue_cache".
        /// </summary>
        private string GetKeyValueDocumentName(string tableName)
        {
            return $"{KeyValueName}_{tableName}";
        }

        /// <summary>
        /// Upserts by Id: inserts when no document has the value's Id and replaces it otherwise. On
        /// a disk-full IOException the write is logged and dropped, and the caller gets no signal.
        /// </summary>
        public void PutOne<T>(T value, int? documentIndex = null) where T : IHasId
        {
            EnsureAccess(() =>
            {
                try
                {
                    var documentName = GetDocumentName<T>(documentIndex);
                    var collection = Db.GetCollection<T>(documentName);
                    // A unique index on Id is requested before each operation.
                    collection.EnsureIndex(x => x.Id, true);
                    collection.Upsert(value);
                }
                catch (IOException ioex) when (ioex.HResult == DiskFullHResult)
                {
                    Logger.CommonLogger.Warn(ioex, "disk space not enough");
                }
            });
        }

        /// <summary>
        /// Each item is matched by its Id, so one batch can both add and update documents; a
        /// disk-full failure is handled as in PutOne.
        /// </summary>
        public void Put<T>(IEnumerable<T> valuse, int? documentIndex = null) where T : IHasId
        {
            EnsureAccess(() =>
            {
                try
                {
                    var documentName = GetDocumentName<T>(documentIndex);
                    var collection = Db.GetCollection<T>(documentName);
                    collection.EnsureIndex(x => x.Id, true);
                    collection.Upsert(valuse);
                }
                catch (IOException ioex) when (ioex.HResult == DiskFullHResult)
                {
                    Logger.CommonLogger.Warn(ioex, "disk space not enough");
                }
            });
        }

        /// <summary>
        /// First document in ascending id order, or default(T) when the collection is empty.
        /// </summary>
        public T GetOne<T>(int? documentIndex = null) where T : IHasId
        {
            T retVal = default(T);
            EnsureAccess(() =>
            {
                var documentName = GetDocumentName<T>(documentIndex);
                var collection = Db.GetCollection<T>(documentName);
                collection.EnsureIndex(x => x.Id, true);
                retVal = collection.FindOne(Query.All(Query.Ascending));
            });
            return retVal;
        }

        public IEnumerable<T> GetAll<T>(int? documentIndex = null) where T : IHasId
        {
            IEnumerable<T> retVal = null;
            EnsureAccess(() =>
            {
                var documentName = GetDocumentName<T>(documentIndex);
                var collection = Db.GetCollection<T>(documentName);
                collection.EnsureIndex(x => x.Id, true);
                retVal = collection.FindAll();
            });
            return retVal;
        }

        /// <summary>
        /// limit caps the matches, and skip is fixed at 0 so results start from the first match.
        /// </summary>
        public IEnumerable<T> Get<T>(
            Expression<Func<T, bool>> predicate,
            int? documentIndex = null,
            int limit = int.MaxValue/* to comply with litedb*/) where T : IHasId
        {
            IEnumerable<T> retVal = null;
            EnsureAccess(() =>
            {
                var documentName = GetDocumentName<T>(documentIndex);
                var collection = Db.GetCollection<T>(documentName);
                collection.EnsureIndex(x => x.Id, true);
                retVal = collection.Find(predicate, 0, limit);
            });
            return retVal;
        }

        /// <summary>
        /// Takes a prebuilt LiteDB Query for conditions the lambda overload cannot express.
        /// </summary>
        public IEnumerable<T> Get<T>(Query query, int? documentIndex = null) where T : IHasId
        {
            IEnumerable<T> retVal = null;
            EnsureAccess(() =>
            {
                var documentName = GetDocumentName<T>(documentIndex);
                var collection = Db.GetCollection<T>(documentName);
                collection.EnsureIndex(x => x.Id, true);
                retVal = collection.Find(query);
            });
            return retVal;
        }

        /// <summary>
        /// Returns the first match, or default(T) when nothing matches.
        /// </summary>
        public T GetOne<T>(Expression<Func<T, bool>> predicate, int? documentIndex = null) where T : IHasId
        {
            T retVal = default(T);
            EnsureAccess(() =>
            {
                var documentName = GetDocumentName<T>(documentIndex);
                var collection = Db.GetCollection<T>(documentName);
                collection.EnsureIndex(x => x.Id, true);
                retVal = collection.FindOne(predicate);
            });
            return retVal;
        }

        /// <summary>
        /// Counts through the engine by collection name, without mapping documents to T.
        /// </summary>
        public long Count<T>(int? documentIndex = null) where T : IHasId
        {
            long retVal = 0;
            EnsureAccess(() =>
            {
                var documentName = GetDocumentName<T>(documentIndex);
                retVal = Db.Engine.Count(documentName);
            });
            return retVal;
        }

        /// <summary>
        /// Opens the database directly when needed, then drops the whole collection with its
        /// indexes, and returns whether a collection was dropped.
        /// </summary>
        public bool Drop<T>(int? documentIndex = null) where T : IHasId
        {
            bool retVal = false;
            EnsureAccess(() =>
            {
                if (_db == null)
                    _db = new LiteDatabase(GetDatabasePath());
                var documentName = GetDocumentName<T>(documentIndex);
                retVal = _db.DropCollection(documentName);
            });
            return retVal;
        }

        /// <summary>
        /// Deletes every document through an all-documents query but keeps the collection; returns
        /// the deleted count.
        /// </summary>
        public int DeleteAll<T>(int? documentIndex = null) where T : IHasId
        {
            int retVal = 0;
            EnsureAccess(() =>
            {
                var documentName = GetDocumentName<T>(documentIndex);
                var collection = Db.GetCollection<T>(documentName);
                collection.EnsureIndex(x => x.Id, true);
                retVal = collection.Delete(Query.All(Query.Ascending));
            });
            return retVal;
        }

        /// <summary>
        /// Returns how many documents matched the predicate and were deleted.
        /// </summary>
        public int Delete<T>(Expression<Func<T, bool>> predicate, int? documentIndex = null) where T : IHasId
        {
            var retVal = 0;
            EnsureAccess(() =>
            {
                var documentName = GetDocumentName<T>(documentIndex);
                var collection = Db.GetCollection<T>(documentName);
                collection.EnsureIndex(x => x.Id, true);
                retVal = collection.Delete(predicate);
            });
            return retVal;
        }

        /// <summary>
        /// Looks the document up by its id; default(T) when none matches.
        /// </summary>
        public T FindById<T>(int docId, int? documentIndex = null) where T : IHasId
        {
            var retVal = default(T);
            EnsureAccess(() =>
            {
                var documentName = GetDocumentName<T>(documentIndex);
                var collection = Db.GetCollection<T>(documentName);
                collection.EnsureIndex(x => x.Id, true);
                retVal = collection.FindById(docId);
            });
            return retVal;
        }

        /// <summary>
        /// 存储Key Value Pair数据
        /// </summary>
        public void PutKeyValue<T>(string key, T value)
            where T : struct
        {
            // The value is stored as its interpolated text. Loading the existing entry for the key
            // and upserting it keeps one row per key, updated in place. TimeStamp is refreshed on
            // every write so DeleteExpiredObjects can age the entry out.
            EnsureAccess(() =>
            {
                try
                {
                    var collection = Db.GetCollection<KeyValueEntity>(KeyValueName);
                    collection.EnsureIndex(x => x.Key, false);
                    var entity = collection.FindOne(x => x.Key.Equals(key)) ?? new KeyValueEntity();
                    entity.Key = key;
                    entity.Value = $"{value}";
                    entity.TimeStamp = TimeManager.Now;
                    collection.Upsert(entity);
                }
                catch (IOException ioex) when (ioex.HResult == DiskFullHResult)
                {
                    Logger.CommonLogger.Warn(ioex, "disk space not enough");
                }
            });
        }

        /// <summary>
        /// Parses the stored text according to T: enums by Enum.Parse on the name, Guid by
        /// Guid.Parse, anything else by Convert.ChangeType. Example: PutKeyValue("count", 5) stores
        /// "5", and GetValueForKey&lt;int&gt;("count") returns 5. An enum value Red stored as "Red"
        /// parses back by name. A missing key leaves retVal null.
        /// </summary>
        public T? GetValueForKey<T>(string key)
            where T : struct
        {
            T? retVal = null;
            EnsureAccess(() =>
            {
                var collection = Db.GetCollection<KeyValueEntity>(KeyValueName);
                collection.EnsureIndex(x => x.Key, false);
                var entity = collection.FindOne(x => x.Key.Equals(key));
                if (entity != null)
                {
                    if (typeof(T).IsEnum)
                        retVal = (T)Enum.Parse(typeof(T), entity.Value);
                    else if (typeof(T) == typeof(Guid))
                        retVal = (T)(object)Guid.Parse(entity.Value);
                    else
                        retVal = (T)Convert.ChangeType(entity.Value, typeof(T));
                }
            });
            return retVal;
        }

        /// <summary>
        /// Writes JSON carrying type names, with the same one-row-per-key upsert and disk-full
        /// handling as PutKeyValue.
        /// </summary>
        public void PutKeyObject<T>(string key, T value)
            where T : class
        {
            EnsureAccess(() =>
            {
                try
                {
                    var collection = Db.GetCollection<KeyValueEntity>(KeyValueName);
                    collection.EnsureIndex(x => x.Key, false);
                    var entity = collection.FindOne(x => x.Key.Equals(key)) ?? new KeyValueEntity();
                    var valueStr = JsonConvert.SerializeObject(value, JsonSerializerSettings);
                    entity.Key = key;
                    entity.Value = valueStr;
                    entity.TimeStamp = TimeManager.Now;
                    collection.Upsert(entity);
                }
                catch (IOException ioex) when (ioex.HResult == DiskFullHResult)
                {
                    Logger.CommonLogger.Warn(ioex, "disk space not enough");
                }
            });
        }

        /// <summary>
        /// Returns null when the key is absent or its stored text is empty; otherwise deserializes
        /// with the settings used to write it.
        /// </summary>
        public T GetObjectForKey<T>(string key)
            where T : class
        {
            T retVal = default(T);
            EnsureAccess(() =>
            {
                var collection = Db.GetCollection<KeyValueEntity>(KeyValueName);
                collection.EnsureIndex(x => x.Key, false);
                var entity = collection.FindOne(x => x.Key.Equals(key));
                if (!string.IsNullOrEmpty(entity?.Value))
                {
                    retVal = JsonConvert.DeserializeObject<T>(entity.Value, JsonSerializerSettings);
                }
            });
            return retVal;
        }

        /// <summary>
        /// Per-table variant that writes into "keyvalue_{tableName}", so equal keys in different
        /// tables do not collide.
        /// </summary>
        public void PutKeyObject<T>(string tableName, string key, T value)
            where T : class
        {
            EnsureAccess(() =>
            {
                try
                {
                    var collection = Db.GetCollection<KeyValueEntity>(GetKeyValueDocumentName(tableName));
                    collection.EnsureIndex(x => x.Key, false);
                    var entity = collection.FindOne(x => x.Key.Equals(key)) ?? new KeyValueEntity();
                    var valueStr = JsonConvert.SerializeObject(value, JsonSerializerSettings);
                    entity.Key = key;
                    entity.Value = valueStr;
                    entity.TimeStamp = TimeManager.Now;
                    collection.Upsert(entity);
                }
                catch (IOException ioex) when (ioex.HResult == DiskFullHResult)
                {
                    Logger.CommonLogger.Warn(ioex, "disk space not enough");
                }
            });
        }

        /// <summary>
        /// Reads from the per-table collection with the same null rules as the shared overload.
        /// </summary>
        public T GetObjectForKey<T>(string tableName, string key)
            where T : class
        {
            T retVal = default(T);
            EnsureAccess(() =>
            {
                var collection = Db.GetCollection<KeyValueEntity>(GetKeyValueDocumentName(tableName));
                collection.EnsureIndex(x => x.Key, false);
                var entity = collection.FindOne(x => x.Key.Equals(key));
                if (!string.IsNullOrEmpty(entity?.Value))
                {
                    retVal = JsonConvert.DeserializeObject<T>(entity.Value, JsonSerializerSettings);
                }
            });
            return retVal;
        }

        /// <summary>
        /// Deletes every entry whose key appears in keys; an empty list deletes nothing.
        /// </summary>
        public void DeleteKeyValues(string tableName, List<string> keys)
        {
            EnsureAccess(() =>
            {
                var collection = Db.GetCollection<KeyValueEntity>(GetKeyValueDocumentName(tableName));
                collection.EnsureIndex(x => x.Key, false);
                collection.Delete(x => keys.Contains(x.Key));
            });
        }

        /// <summary>
        /// Empties the per-table collection rather than dropping it, and returns the number of
        /// deleted entries.
        /// </summary>
        public int DropTable(string tableName)
        {
            var retVal = 0;
            EnsureAccess(() =>
            {
                var collection = Db.GetCollection<KeyValueEntity>(GetKeyValueDocumentName(tableName));
                collection.EnsureIndex(x => x.Id, true);
                retVal = collection.Delete(Query.All(Query.Ascending));
            });
            return retVal;
        }

        /// <summary>
        /// Deletes entries last written more than expire ago. Example: with expire set to two
        /// hours, an entry stamped three hours ago falls before the cutoff and is removed, while
        /// one stamped an hour ago stays. The cutoff is taken on the owning thread, when the action
        /// runs.
        /// </summary>
        public void DeleteExpiredObjects(string tableName, TimeSpan expire)
        {
            EnsureAccess(() =>
            {
                var expiredTime = TimeManager.Now - expire;
                var collection = Db.GetCollection<KeyValueEntity>(GetKeyValueDocumentName(tableName));
                collection.EnsureIndex(x => x.TimeStamp, false);
                collection.Delete(x => x.TimeStamp < expiredTime);
            });
        }
    }
}
