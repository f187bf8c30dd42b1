/*
 * Stores typed documents and key/value entries in a single LiteDB file under the application's
 * database folder. Every public operation reaches the database through the lazily opened Db
 * property, which opens the file on first use under _lock. ReInitDb, DropDb and Drop<T> replace or
 * close that same handle under the same lock. Typed operations address a collection named by
 * GetDocumentName from the type's full name plus an optional index, so one type can be kept in
 * several separate collections. Key/value operations store KeyValueEntity rows whose Value is
 * either ToString text or type-tagged JSON, each stamped with TimeManager.Now so old rows can be
 * purged by age.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Newtonsoft.Json;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using LiteDB;

namespace Tutor.Logic.Storage
{
    public class DocumentDb
    {
        /// <summary>
        /// File name joined to the database folder by GetDatabasePath; only the string constructor
        /// can replace it, and it is fixed once construction ends.
        /// </summary>
        protected readonly string DbName = "tutor.db";

        /// <summary>
        /// Name of the shared key/value collection, and the prefix of the per-table ones built by
        /// GetKeyValueDocumentName.
        /// </summary>
        private const string KeyValueName = "keyvalue";

        /// <summary>
        /// TypeNameHandling.All writes the runtime type name into the JSON, so GetObjectForKey can
        /// rebuild the stored concrete type even when T is a base or interface type; reading needs
        /// the same settings that writing used.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSerializerSettings =
            new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.All};

        /// <summary>
        /// Shared handle: null until first use through Db, and null again after DropDb.
        /// </summary>
        private LiteDatabase _db;
        /// <summary>
        /// Guards every creation and disposal of _db.
        /// </summary>
        private readonly object _lock = new object();

        public DocumentDb()
        {
        }

        /// <summary>
        /// A null or empty name keeps the default "tutor.db".
        /// </summary>
        public DocumentDb(string dbName)
        {
            if (!string.IsNullOrEmpty(dbName))
            {
                DbName = dbName;
            }
        }

        /// <summary>
        /// Opens the database on first access. The outer null check skips the lock once the handle
        /// exists; the second check inside the lock stops two threads that both saw null from
        /// opening the file twice.
        /// </summary>
        private LiteDatabase Db
        {
            get
            {
                if (_db == null)
                {
                    lock (_lock)
                    {
                        if (_db == null)
                        {
                            _db = new LiteDatabase(GetDatabasePath());
                        }
                    }
                }

                return _db;
            }
        }

        /// <summary>
        /// Closes the current handle and opens a fresh one on the same path; holding _lock keeps Db
        /// from handing out the disposed instance in between.
        /// </summary>
        protected void ReInitDb()
        {
            lock (_lock)
            {
                _db?.Dispose();
                _db = new LiteDatabase(GetDatabasePath());
            }
        }

        public void DropDb()
        {
            var isSuccess = false;
            // The handle is disposed before deleting because an open database holds the file;
            // clearing it to null makes the next Db access create a new, empty database.
            lock (_lock)
            {
                if (_db != null)
                {
                    _db.Dispose();
                    _db = null;
                }

                FileHelper.TryDeleteFile(GetDatabasePath());
                // Also removes the companion log file: ChangeExtension with null strips the
                // extension, so ".../tutor.db" becomes ".../tutor-log.db".
                FileHelper.TryDeleteFile(Path.ChangeExtension(GetDatabasePath(), null) + "-log.db");
                // Success is judged on the main file only; a leftover log file does not change the
                // logged result.
                isSuccess = !File.Exists(GetDatabasePath());
            }

            var msg = isSuccess ? "Success" : "Failed";
            CommonLogger.Info($"Drop Lite Database {msg}: {GetDatabasePath()}");
        }

        /// <summary>
        /// Virtual so a subclass can place the file elsewhere; CreateDirectory does nothing when
        /// the folder already exists.
        /// </summary>
        protected virtual string GetDatabasePath()
        {
            var dbFolder = FileHelper.GetDatabaseFolder();
            Directory.CreateDirectory(dbFolder);

            return Path.Combine(dbFolder, DbName);
        }

        /// <summary>
        /// Builds the collection name from the lowercased full type name, with "+" of nested types
        /// turned into "_", split on dots. Each namespace part shrinks to its first letter plus
        /// "_", and the last part stays whole. Example: Tutor.Logic.Model.Lesson gives
        /// "t_l_m_lesson", and documentIndex 3 gives "t_l_m_lesson_3". Names over 60 characters
        /// throw ArgumentException.
        /// </summary>
        protected string GetDocumentName<T>(int? documentIndex = null) where T : IHasId
        {
            var items = typeof (T).ToString().ToLower().Replace("+", "_").Split('.');
            var documentName = new StringBuilder();
            if (items.Length > 1)
            {
                for (var i = 0; i < items.Length - 1; i++)
                {
                    documentName.Append(items[i][0]);
                    documentName.Append('_');
                }
                documentName.Append(items.Last());
            }
            else
            {
                documentName.Append(items[0]);
            }

            if (documentIndex != null)
            {
                documentName.Append('_');
                documentName.Append(documentIndex.ToString());
            }

            if (documentName.Length > 60)
            {
                throw new ArgumentException($"Name too long: {nameof(T)}");
            }
            return documentName.ToString();
        }

        /// <summary>
        /// Example: table "cache" maps to collection "keyvalue_cache", kept apart from the shared
        /// "keyvalue" collection.
        /// </summary>
        private string GetKeyValueDocumentName(string tableName)
        {
            return $"{KeyValueName}_{tableName}";
        }

        /// <summary>
        /// Upsert inserts the value when no document has its Id and replaces the stored document
        /// otherwise.
        /// </summary>
        public void PutOne<T>(T value, int? documentIndex = null) where T : IHasId
        {
            var table = Db.GetCollection<T>(GetDocumentName<T>(documentIndex));
            table.EnsureIndex(x => x.Id);
            table.Upsert(value);
        }

        /// <summary>
        /// Each item is upserted by its Id, so one batch can both add and update documents.
        /// </summary>
        public void Put<T>(IEnumerable<T> valuse, int? documentIndex = null) where T : IHasId
        {
            var table = Db.GetCollection<T>(GetDocumentName<T>(documentIndex));
            table.EnsureIndex(x => x.Id);
            table.Upsert(valuse);
        }

        /// <summary>
        /// Returns the first document yielded by the Query.All scan, or default(T) when the
        /// collection is empty.
        /// </summary>
        public T GetOne<T>(int? documentIndex = null) where T : IHasId
        {
            var table = Db.GetCollection<T>(GetDocumentName<T>(documentIndex));
            table.EnsureIndex(x => x.Id);
            return table.FindOne(Query.All(1));
        }

        public IEnumerable<T> GetAll<T>(int? documentIndex = null) where T : IHasId
        {
            var table = Db.GetCollection<T>(GetDocumentName<T>(documentIndex));
            table.EnsureIndex(x => x.Id);
            return table.FindAll();
        }

        /// <summary>
        /// limit caps how many matches come back; int.MaxValue leaves them effectively uncapped.
        /// </summary>
        public IEnumerable<T> Get<T>(Expression<Func<T, bool>> predicate, int? documentIndex = null,
            int limit = int.MaxValue) where T : IHasId
        {
            var table = Db.GetCollection<T>(GetDocumentName<T>(documentIndex));
            table.EnsureIndex(x => x.Id);
            return table.Find(predicate, limit: limit);
        }

        /// <summary>
        /// Takes a raw BsonExpression for conditions the lambda overload cannot express.
        /// </summary>
        public IEnumerable<T> Get<T>(BsonExpression query, int? documentIndex = null) where T : IHasId
        {
            var table = Db.GetCollection<T>(GetDocumentName<T>(documentIndex));
            table.EnsureIndex(x => x.Id);
            return table.Find(query);
        }

        public T GetOne<T>(Expression<Func<T, bool>> predicate, int? documentIndex = null) where T : IHasId
        {
            var table = Db.GetCollection<T>(GetDocumentName<T>(documentIndex));
            table.EnsureIndex(x => x.Id);
            return table.FindOne(predicate);
        }

        /// <summary>
        /// Counts through the untyped collection, so no mapping to T is involved.
        /// </summary>
        public long Count<T>(int? documentIndex = null) where T : IHasId
        {
            return Db.GetCollection(GetDocumentName<T>(documentIndex)).LongCount();
        }

        /// <summary>
        /// Opens the database itself under _lock rather than through Db, then drops the whole
        /// collection with its indexes; the result reports whether a collection was dropped.
        /// </summary>
        public bool Drop<T>(int? documentIndex = null) where T : IHasId
        {
            lock (_lock)
            {
                if (_db == null)
                {
                    _db = new LiteDatabase(GetDatabasePath());
                }

                return _db.DropCollection(GetDocumentName<T>(documentIndex));
            }
        }

        /// <summary>
        /// Removes every document but keeps the collection, returning how many were removed.
        /// </summary>
        public int DeleteAll<T>(int? documentIndex = null) where T : IHasId
        {
            var table = Db.GetCollection<T>(GetDocumentName<T>(documentIndex));
            table.EnsureIndex(x => x.Id);
            return table.DeleteAll();
        }

        /// <summary>
        /// Returns the number of documents that matched the predicate and were deleted.
        /// </summary>
        public int Delete<T>(Expression<Func<T, bool>> predicate, int? documentIndex = null) where T : IHasId
        {
            var table = Db.GetCollection<T>(GetDocumentName<T>(documentIndex));
            table.EnsureIndex(x => x.Id);
            return table.DeleteMany(predicate);
        }

        /// <summary>
        /// Looks the document up by its id; default(T) when none matches.
        /// </summary>
        public T FindById<T>(int docId, int? documentIndex = null) where T : IHasId
        {
            var table = Db.GetCollection<T>(GetDocumentName<T>(documentIndex));
            table.EnsureIndex(x => x.Id);
            return table.FindById(docId);
        }

        /// <summary>
        /// Stores value as its ToString text in the shared collection. An existing entry for the
        /// key is loaded and reused, so Upsert updates it in place instead of adding a second row
        /// for that key; TimeStamp is refreshed on every write.
        /// </summary>
        public void PutKeyValue<T>(string key, T value) where T : struct
        {
            var table = Db.GetCollection<KeyValueEntity>(KeyValueName);
            table.EnsureIndex(x => x.Key, false);
            var entity = table.FindOne(x => x.Key.Equals(key)) ?? new KeyValueEntity();

            entity.Key = key;
            entity.Value = value.ToString();
            entity.TimeStamp = TimeManager.Now;
            table.Upsert(entity);
        }

        /// <summary>
        /// Parses the stored text by type: enums by Enum.Parse on the name, Guid by Guid.Parse,
        /// anything else by Convert.ChangeType. Example: PutKeyValue("count", 5) stores "5", and
        /// GetValueForKey&lt;int&gt;("count") yields 5. A missing key yields null.
        /// </summary>
        public T? GetValueForKey<T>(string key) where T : struct
        {
            var keyValueCollection = Db.GetCollection<KeyValueEntity>(KeyValueName);
            keyValueCollection.EnsureIndex(x => x.Key, false);
            var keyValueEntity = keyValueCollection.FindOne(x => x.Key.Equals(key));

            return keyValueEntity == null ? null : (T?) (typeof(T).IsEnum ? Enum.Parse(typeof(T), keyValueEntity.Value) : typeof(T) == typeof(Guid) ? Guid.Parse(keyValueEntity.Value) : Convert.ChangeType(keyValueEntity.Value, typeof (T)));
        }

        /// <summary>
        /// Same reuse-and-upsert pattern as PutKeyValue, but the value is stored as JSON carrying
        /// type names.
        /// </summary>
        public void PutKeyObject<T>(string key, T value) where T : class
        {
            var table = Db.GetCollection<KeyValueEntity>(KeyValueName);
            table.EnsureIndex(x => x.Key, false);
            var entity = table.FindOne(x => x.Key.Equals(key)) ?? new KeyValueEntity();

            var jsonString = JsonConvert.SerializeObject(value, JsonSerializerSettings);
            entity.Key = key;
            entity.Value = jsonString;
            entity.TimeStamp = TimeManager.Now;
            table.Upsert(entity);
        }

        /// <summary>
        /// Returns null when the key is absent or its stored text is empty; otherwise deserializes
        /// with the same type-tagged settings used to write it.
        /// </summary>
        public T GetObjectForKey<T>(string key) where T : class
        {
            var keyValueCollection = Db.GetCollection<KeyValueEntity>(KeyValueName);
            keyValueCollection.EnsureIndex(x => x.Key, false);
            var keyValueEntity = keyValueCollection.FindOne(x => x.Key.Equals(key));
            if (string.IsNullOrEmpty(keyValueEntity?.Value))
            {
                return null;
            }
            var objectString = keyValueEntity.Value;
            return JsonConvert.DeserializeObject<T>(objectString, JsonSerializerSettings);
        }

        /// <summary>
        /// Per-table variant that writes into "keyvalue_{tableName}", so equal keys in different
        /// tables do not collide.
        /// </summary>
        public void PutKeyObject<T>(string tableName, string key, T value) where T : class
        {
            var table = Db.GetCollection<KeyValueEntity>(GetKeyValueDocumentName(tableName));
            table.EnsureIndex(x => x.Key, false);
            var entity = table.FindOne(x => x.Key.Equals(key)) ?? new KeyValueEntity();

            var jsonString = JsonConvert.SerializeObject(value, JsonSerializerSettings);
            entity.Key = key;
            entity.Value = jsonString;
            entity.TimeStamp = TimeManager.Now;
            table.Upsert(entity);
        }

        /// <summary>
        /// Reads from the per-table collection with the same null rules as the shared overload.
        /// </summary>
        public T GetObjectForKey<T>(string tableName, string key) where T : class
        {
            var keyValueCollection = Db.GetCollection<KeyValueEntity>(GetKeyValueDocumentName(tableName));
            keyValueCollection.EnsureIndex(x => x.Key, false);
            var keyValueEntity = keyValueCollection.FindOne(x => x.Key.Equals(key));
            if (string.IsNullOrEmpty(keyValueEntity?.Value))
            {
                return null;
            }
            var objectString = keyValueEntity.Value;
            return JsonConvert.DeserializeObject<T>(objectString, JsonSerializerSettings);
        }

        /// <summary>
        /// Deletes every entry whose key appears in keys; an empty list deletes nothing.
        /// </summary>
        public void DeleteKeyValues(string tableName, List<string> keys)
        {
            var table = Db.GetCollection<KeyValueEntity>(GetKeyValueDocumentName(tableName));
            table.EnsureIndex(x => x.Key, false);
            table.DeleteMany(x => keys.Contains(x.Key));
        }

        /// <summary>
        /// Empties the per-table collection rather than dropping it, and returns the number of
        /// deleted entries.
        /// </summary>
        public int DropTable(string tableName)
        {
            var table = Db.GetCollection<KeyValueEntity>(GetKeyValueDocumentName(tableName));
            table.EnsureIndex(x => x.Id, true);
            return table.DeleteAll();
        }

        /// <summary>
        /// Deletes entries whose last write is older than expire. Example: with expire set to two
        /// hours, an entry stamped three hours ago falls before the cutoff and is removed, while
        /// one stamped an hour ago stays. The TimeStamp index serves this range filter.
        /// </summary>
        public void DeleteExpiredObjects(string tableName, TimeSpan expire)
        {
            var expiredTime = TimeManager.Now - expire;
            var table = Db.GetCollection<KeyValueEntity>(GetKeyValueDocumentName(tableName));
            table.EnsureIndex(x => x.TimeStamp, false);
            table.DeleteMany(x => x.TimeStamp < expiredTime);
        }
    }
}
