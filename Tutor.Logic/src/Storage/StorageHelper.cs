/*
 * Holds the app's lazily created local document databases and three login counters kept in the
 * global database. Each database is built inside RunActionSynchronously on one shared worker
 * thread. The caller blocks until the constructor has run there, so the instance can be returned
 * right away. Lazy with ExecutionAndPublication means concurrent first readers still get a single
 * instance per database. The counters read and write single keys through Global, and a missing key
 * reads as 0.
 */
using System;
using System.Threading;
using Tutor.Foundation.Thread;
using static Tutor.Foundation.Util.Logger;

// ReSharper disable InconsistentlySynchronizedField
namespace Tutor.Logic.Storage
{
    public static class StorageHelper
    {       
        private static readonly string LastLoginUserDbKey = "LastLoginUser";
        private static readonly string LoginFailCountDbKey = "LoginFailCount";
        private static readonly string LoginSuccessCountDbKey = "LoginSuccessCount";
        /// <summary>
        /// The single thread on which every database constructor below runs. It is created on first
        /// use and at most once.
        /// </summary>
        private static readonly Lazy<WorkerThreadWrapper> LiteDbThread =
            new Lazy<WorkerThreadWrapper>(() => new WorkerThreadWrapper("LiteDb Worker Thread", ApartmentState.STA, true),
                LazyThreadSafetyMode.ExecutionAndPublication);

        public static int LastLoginUserId
        {
            get
            {
                // Only this getter catches failures: any exception while reading is logged and
                // reported as 0, the same value as a missing key.
                try
                {
                    // GetValueForKey returns a nullable here, so an absent key becomes 0 through
                    // the null-coalescing operator.
                    return Global.GetValueForKey<int>(LastLoginUserDbKey) ?? 0;
                }
                catch (Exception)
                {
                    CommonLogger.Error("GetLastLoginUserFailed");
                    return 0;
                }
            }
            set
            {
                Global.PutKeyValue(LastLoginUserDbKey, value);
            }
        }

        public static int LoginFailCount
        {
            // Unlike LastLoginUserId, exceptions from the database reach the caller.
            get { return Global.GetValueForKey<int>(LoginFailCountDbKey) ?? 0; }
            set { Global.PutKeyValue(LoginFailCountDbKey, value); }
        }

        public static int LoginSuccessCount
        {
            get { return Global.GetValueForKey<int>(LoginSuccessCountDbKey) ?? 0; }
            set { Global.PutKeyValue(LoginSuccessCountDbKey, value); }
        }

        public static void ExitLiteDbLoop()
        {
            // Reading Value here creates the worker thread if no database was ever opened, and
            // then disposes it.
            LiteDbThread.Value.Dispose();
        }

        /// <summary>
        /// db is assigned on the worker thread through the closure. It is read only after
        /// RunActionSynchronously returns, which is why the call must be synchronous.
        /// </summary>
        private static Lazy<PerUserDocumentDb> _perUser = new Lazy<PerUserDocumentDb>(() =>
        {
            PerUserDocumentDb db = null;
            LiteDbThread.Value.RunActionSynchronously(() => { db = new PerUserDocumentDb(); });

            CommonLogger.Info("PerUser Database created");
            return db;
        }, LazyThreadSafetyMode.ExecutionAndPublication);

        public static PerUserDocumentDb PerUser
        {
            get { return _perUser.Value; }
        }

        private static Lazy<DocumentDb> _global = new Lazy<DocumentDb>(() =>
        {
            DocumentDb db = null;
            LiteDbThread.Value.RunActionSynchronously(() => { db = new DocumentDb(""); });

            CommonLogger.Info("Global Database created");
            return db;
        }, LazyThreadSafetyMode.ExecutionAndPublication);

        public static DocumentDb Global
        {
            get { return _global.Value; }
        }

        private static Lazy<DocumentDb> _frog = new Lazy<DocumentDb>(() =>
        {
            DocumentDb db = null;
            LiteDbThread.Value.RunActionSynchronously(() => { db = new DocumentDb("frog.db"); });

            CommonLogger.Info("Frog Database created");
            return db;
        }, LazyThreadSafetyMode.ExecutionAndPublication);

        public static DocumentDb FrogDb
        {
            get { return _frog.Value; }
        }

        private static Lazy<ChatDocumentDb> _chat = new Lazy<ChatDocumentDb>(() =>
        {
            ChatDocumentDb db = null;
            LiteDbThread.Value.RunActionSynchronously(() => { db = new ChatDocumentDb(); });

            CommonLogger.Info("Chat Database created");
            return db;
        }, LazyThreadSafetyMode.ExecutionAndPublication);

        public static ChatDocumentDb Chat
        {
            get { return _chat.Value; }
        }

        public static void SyncUser()
        {
            // The first call also creates the per-user database on the worker thread.
            PerUser.SyncUser();
        }
    }
}
