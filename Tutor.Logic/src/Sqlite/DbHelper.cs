/*
 * Keeps one SQLite LINQ-to-SQL data context behind static generic read, insert, delete and update
 * methods. On a background task, Init copies the bundled database into the database folder on
 * first run, opens the connection and clears the chat table. Until that task finishes the context
 * is null: table properties and ClearDb then throw NullReferenceException, the other generic
 * methods throw it explicitly, and Insert returns 0. The generic methods, ClearDb and the context
 * disposal in Close serialize on one lock, and reads are materialized inside it. The server update
 * methods map engine server objects to stored rows by host.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Linq;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Util;
using Tutor.Logic.Assigner;
using Tutor.Foundation.Chat;
using Tutor.Logic.Chat;
using Tutor.Logic.Frog;
using TutorEngineAdapter.sylafen;

namespace Tutor.Logic.Sqlite
{
    /// <summary>
    /// Sqlite数据库帮助类。
    /// </summary>
    public static class DbHelper
    {
        /// <summary>
        /// Built in Init from the copied file path with a provider option appended.
        /// </summary>
        private static string ConnectionString { get; set; }
        private static TutorDataContext DbDataContext { get; set; }
        /// <summary>
        /// Opened in Init and disposed in Close; the data context is built over this connection.
        /// </summary>
        public static SQLiteConnection DbConnection { get; set; }

        /// <summary>
        /// These accessors read the context without taking the lock. If Init has not finished or
        /// has failed, they throw NullReferenceException.
        /// </summary>
        public static Table<ServerParams> ServerParamses
        {
            get { return DbDataContext.ServerParamses; }
        }


        public static Table<EdgeServerItem> EdgeServers
        {
            get { return DbDataContext.EdgeServers; }
        }

        public static Table<RoomServerItem> RoomServers
        {
            get { return DbDataContext.RoomServers; }
        }


        /// <summary>
        /// Returns at once, and the copy, open and clear steps run on a task. Any failure is only
        /// logged, which leaves the context null, so later calls meet the null-context cases.
        /// </summary>
        public static void Init()
        {

            Task.Factory.StartNew(() =>
            {
                try
                {
                    string dbFile = CopyDbFile();
                    var connectionStringBuilder = new SQLiteConnectionStringBuilder()
                    {
                        DataSource = dbFile
                    };

                    // The builder converts to its connection string through ToString, and the
                    // DbLinqProvider option is appended after it.
                    ConnectionString = connectionStringBuilder + ";DbLinqProvider=sqlite;";
                    DbConnection = new SQLiteConnection(ConnectionString);

                    DbConnection.Open();

                    DbDataContext = new TutorDataContext(DbConnection);

                    // Chat rows are wiped on every start, so chats never survive a restart, while
                    // the other tables keep their rows.
                    DbDataContext.ClearTable<ChatItem>();
                }
                catch (Exception e)
                {
                    Logger.CommonLogger.Error(Logger.Formatter3, "DbHelper", e.Message, e.StackTrace);
                }
            });

        }

        /// <summary>
        /// Returns the path of the working database. The bundled tutor.db is copied from the
        /// executable folder only when the target does not yet exist, so stored data is kept across
        /// runs.
        /// </summary>
        private static string CopyDbFile()
        {
            var dbFolder = FileHelper.GetDatabaseFolder();
            FileHelper.CreateDirectory(dbFolder);

            // Changing this file name makes the next start copy a fresh tutor.db instead of
            // reusing the existing file.
            var targetFilename = Path.Combine(dbFolder, "tutor.1.1.db");

            if (File.Exists(targetFilename))
            {
                return targetFilename;
            }

            FileHelper.Copy(Path.Combine(AssemblyUtil.ExecutablePath, "tutor.db"), targetFilename, true);

            return targetFilename;
        }

        /// <summary>
        /// Disposes the context under the lock and the connection in finally, so the connection is
        /// released even if disposing the context throws. Neither field is reset, so both keep
        /// their disposed objects.
        /// </summary>
        public static void Close()
        {
            try
            {

                lock (_lock)
                {
                    if (DbDataContext != null)
                        DbDataContext.Dispose();
                }
            }
            finally
            {
                if (DbConnection != null)
                    DbConnection.Dispose();
            }
        }

        public static bool HasData<TEntity>() where TEntity : class
        {
            lock (_lock)
            {
                // The same guard opens every generic method: a null context or table ends the call
                // before the database is touched.
                var table = DbDataContext?.GetTable<TEntity>();

                if (table == null)
                {
                    Logger.CommonLogger.Warn(Logger.Formatter3, "DbHelper", "table not existed", typeof(TEntity));
                    throw new NullReferenceException("table not existed");
                }

                // Enumerates the table's rows on the client and stops at the first one.
                return table.AsEnumerable().Any();
            }
        }

        /// <summary>
        /// The matching rows are loaded while the lock is held and come back as an in-memory
        /// query.
        /// </summary>
        public static IQueryable<TEntity> Query<TEntity>(Expression<Func<TEntity, bool>> where)
            where TEntity : class
        {
            lock (_lock)
            {
                var table = DbDataContext?.GetTable<TEntity>();

                if (table == null)
                {
                    Logger.CommonLogger.Warn(Logger.Formatter3, "DbHelper", "table not existed", typeof(TEntity));
                    throw new NullReferenceException("table not existed");
                }

                // The provider translates the filter expression to SQL. A predicate it cannot
                // translate fails here, inside the lock.
                return table.Where(where).ToList().AsQueryable();
            }
        }


        /// <summary>
        /// The table comes back unfiltered, loaded into memory while the lock is held.
        /// </summary>
        public static IQueryable<TEntity> All<TEntity>()
            where TEntity : class
        {
            lock (_lock)
            {
                var table = DbDataContext?.GetTable<TEntity>();

                if (table == null)
                {
                    Logger.CommonLogger.Warn(Logger.Formatter3, "DbHelper", "table not existed", typeof(TEntity));
                    throw new NullReferenceException("table not existed");
                }

                return table.ToList().AsQueryable();
            }
        }
        


        /// <summary>
        /// Writes a new id one above the highest stored id before inserting, so ids run 0, 1, 2.
        /// If the type has no property named idName, the id is left as it
        /// is. Returns the row count after the insert, not the new id.
        /// </summary>
        public static int Insert<TEntity>(TEntity entity, string idName = "Id")
            where TEntity : class
        {
            lock (_lock)
            {
                var table = DbDataContext?.GetTable<TEntity>();

                // Unlike the other generic methods, a missing context makes Insert return 0
                // instead of throwing.
                if (table == null)
                {
                    Logger.CommonLogger.Warn(Logger.Formatter3, "DbHelper", "table not existed", typeof(TEntity));
                    return 0;
                }

                if (!string.IsNullOrWhiteSpace(idName))
                {
                    // GetProperty returns null when no public property has that name. NextId then
                    // falls back to the row count, and the ?. skips the assignment.
                    var propertyInfo = typeof(TEntity).GetProperty(idName);
                    var id = NextId(table, propertyInfo);
                    propertyInfo?.SetValue(entity, id, null);
                }

                table.InsertOnSubmit(entity);
                DbDataContext.SubmitChanges();
                // Count queries the table after the submit; with three rows before the insert,
                // this returns 4.
                return table.Count();
            }
        }

        /// <summary>
        /// Numbers each entity in order, starting one above the highest stored id. With ids 0, 1
        /// and 2 present, new items get 3, 4 and 5.
        /// </summary>
        public static int InsertAll<TEntity>(IEnumerable<TEntity> entities, string idName = "Id")
            where TEntity : class
        {
            lock (_lock)
            {
                var table = DbDataContext?.GetTable<TEntity>();

                if (table == null)
                {
                    Logger.CommonLogger.Warn(Logger.Formatter3, "DbHelper", "table not existed", typeof(TEntity));
                    throw new NullReferenceException("table not existed");
                }

                if (!string.IsNullOrWhiteSpace(idName))
                {
                    // NextId reads the highest id once; later items take consecutive values from
                    // the local counter instead of re-reading the table.
                    var id = NextId(table, typeof(TEntity).GetProperty(idName));

                    // entities is enumerated twice, here and in InsertAllOnSubmit, so it must
                    // yield the same objects each time, as a list does. Otherwise the inserted
                    // objects lack the assigned ids.
                    foreach (var item in entities)
                    {
                        var propertyInfo = typeof(TEntity).GetProperty(idName);
                        propertyInfo?.SetValue(item, id++, null);
                    }
                }

                table.InsertAllOnSubmit(entities);
                DbDataContext.SubmitChanges();
                return table.Count();
            }
        }


        /// <summary>
        /// Deletes every row matching where and returns the rows left: with 5 rows and 2 matches,
        /// it returns 3.
        /// </summary>
        public static int Delete<TEntity>(Expression<Func<TEntity, bool>> where)
            where TEntity : class
        {
            lock (_lock)
            {
                var table = DbDataContext?.GetTable<TEntity>();

                if (table == null)
                {
                    Logger.CommonLogger.Warn(Logger.Formatter3, "DbHelper", "table not existed", typeof(TEntity));
                    throw new NullReferenceException("table not existed");
                }

                // The filter still runs as SQL; DeleteAllOnSubmit enumerates the matches and marks
                // each one for deletion.
                var items = table.Where(where).AsEnumerable();
                table.DeleteAllOnSubmit(items);
                DbDataContext.SubmitChanges();

                return table.Count();
            }
        }

        /// <summary>
        /// Calls copier with each stored row matching where and with entity, then submits once.
        /// entity itself is never inserted, so when nothing matches, nothing changes. With a null
        /// copier the rows are read but left untouched.
        /// </summary>
        public static void Update<TEntity>(TEntity entity, Expression<Func<TEntity, bool>> where,
            Action<TEntity, TEntity> copier)
            where TEntity : class
        {
            lock (_lock)
            {
                var table = DbDataContext?.GetTable<TEntity>();

                if (table == null)
                {
                    Logger.CommonLogger.Warn(Logger.Formatter3, "DbHelper", "table not existed", typeof(TEntity));
                    throw new NullReferenceException("table not existed");
                }

                var items = table.Where(where);
                // The rows come from the context, so its change tracking picks up the edits made
                // by copier, and SubmitChanges saves them without any attach call.
                foreach (var item in items)
                {
                    copier?.Invoke(item, entity);
                }

                DbDataContext.SubmitChanges();
            }
        }

        /// <summary>
        /// Copies port, status, timestamp and total score onto stored rows whose host equals the
        /// engine server's host. A host with no stored row is not added, and errors are logged, not
        /// thrown.
        /// </summary>
        public static void UpdateRoomServer(RoomServerWpf server)
        {
            try
            {
                var roomServer = new RoomServerItem();
                roomServer.CopyFrom(server);
                Update(roomServer, item => string.Equals(item.Host, server.host), (item, serverItem) =>
                {
                    item.Port = serverItem.Port;
                    item.ServerStatus = serverItem.ServerStatus;
                    item.Timestamp = serverItem.Timestamp;
                    item.TotalScore = serverItem.TotalScore;
                });
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Error(Logger.Formatter3, "DbHelper", e.Message, e.StackTrace);
            }
        }

        public static void UpdateAudioEdgeServer(EdgeServerWpf server)
        {
            try
            {
                var edgeServer = new EdgeServerItem();
                edgeServer.CopyFrom(server);
                // Type 1 marks audio edge servers; only stored rows matching both host and type
                // are updated, so a type 2 row for the same host is left alone.
                edgeServer.EdgeServerType = 1;
                Update(edgeServer, item => string.Equals(item.Host, edgeServer.Host) && item.EdgeServerType == edgeServer.EdgeServerType, (item, serverItem) =>
                {
                    item.ServerStatus = serverItem.ServerStatus;
                    item.Timestamp = serverItem.Timestamp;
                    item.TotalScore = serverItem.TotalScore;
                    item.AudioRtpPort = serverItem.AudioRtpPort;
                    item.AudioRtcpPort = serverItem.AudioRtcpPort;
                    item.VideoRtpPort = serverItem.VideoRtpPort;
                    item.VideoRtcpPort = serverItem.VideoRtcpPort;
                    item.ProfileRtpPort = serverItem.ProfileRtpPort;
                    item.ProfileRtcpPort = serverItem.ProfileRtcpPort;
                    item.IsUsed = serverItem.IsUsed;
                    item.ServerStatus = serverItem.ServerStatus;
                    item.UpwardScore = serverItem.UpwardScore;
                    item.DownwardScore = serverItem.DownwardScore;
                    item.TotalScore = serverItem.TotalScore;
                    item.Timestamp = serverItem.Timestamp;
                    item.EdgeServerType = serverItem.EdgeServerType;
                });
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Error(Logger.Formatter3, "DbHelper", e.Message, e.StackTrace);
            }
        }

        public static void UpdateVideoEdgeServer(EdgeServerWpf server)
        {
            try
            {
                var edgeServer = new EdgeServerItem();
                edgeServer.CopyFrom(server);
                // Same as the audio update but with edge type 2, so audio and video rows for one
                // host are kept apart.
                edgeServer.EdgeServerType = 2;
                Update(edgeServer, item => string.Equals(item.Host, edgeServer.Host) && (item.EdgeServerType == edgeServer.EdgeServerType), (item, serverItem) =>
                {
                    item.ServerStatus = serverItem.ServerStatus;
                    item.Timestamp = serverItem.Timestamp;
                    item.TotalScore = serverItem.TotalScore;
                    item.AudioRtpPort = serverItem.AudioRtpPort;
                    item.AudioRtcpPort = serverItem.AudioRtcpPort;
                    item.VideoRtpPort = serverItem.VideoRtpPort;
                    item.VideoRtcpPort = serverItem.VideoRtcpPort;
                    item.ProfileRtpPort = serverItem.ProfileRtpPort;
                    item.ProfileRtcpPort = serverItem.ProfileRtcpPort;
                    item.IsUsed = serverItem.IsUsed;
                    item.ServerStatus = serverItem.ServerStatus;
                    item.UpwardScore = serverItem.UpwardScore;
                    item.DownwardScore = serverItem.DownwardScore;
                    item.TotalScore = serverItem.TotalScore;
                    item.Timestamp = serverItem.Timestamp;
                    item.EdgeServerType = serverItem.EdgeServerType;
                });
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Error(Logger.Formatter3, "DbHelper", e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Takes the lock but calls the context directly, so it throws NullReferenceException
        /// before Init finishes. ClearTable itself swallows its own errors.
        /// </summary>
        public static void ClearDb<T>() where T : class
        {
            lock (_lock)
            {

                DbDataContext.ClearTable<T>();

            }
        }


        /// <summary>
        /// Returns one above the largest id, or 0 for an empty table, because DefaultIfEmpty(-1)
        /// makes Max give -1. For example, stored ids 0, 4 and 2 give 5. Every row is read into
        /// memory to find the maximum, and without the property the row count is returned instead.
        /// </summary>
        private static int NextId<TEntity>(Table<TEntity> table, PropertyInfo propertyInfo)
            where TEntity : class
        {
            if (propertyInfo == null)
                return table.Count();

            return table.AsEnumerable()
                .Select(e => Convert.ToInt32(propertyInfo.GetValue(e, null)))
                .DefaultIfEmpty(-1)
                .Max() + 1;
        }

        // 适配多线程访问 数据库
        private static readonly object _lock = new object();
    }
}
