/*
 * Creates the process-wide native live client and the measurer through TutorEngineAdapter. Init
 * packs each managed callback set into its engine struct, copies it into unmanaged memory on the
 * config, and then creates the client. Destroy stops any measurer, destroys the client, resets its
 * handle to zero and disposes the lark client. Lark header updates are queued as chained task
 * continuations so they apply in call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using NLog;
using ProtoBuf;
using Tutor.EngineWrapper;
using Tutor.EngineWrapper.Android;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.URL;
using Action = System.Action;
using AppType = TutorEngineAdapter.sylafen.AppType;
using BaseHttpDelegates = Tutor.EngineWrapper.Android.HttpDelegates;
using BaseLarkDelegates = Tutor.EngineWrapper.Android.LarkDelegates;
using BaseLoggerDelegate = Tutor.EngineWrapper.Android.LoggerDelegate;
using BaseLiveClientConfig = Tutor.EngineWrapper.Android.LiveClientConfig;
using BaseCacheExecutorDelegate = Tutor.EngineWrapper.Android.CacheExecutorDelegate;
using BaseNetstatExecutorDelegates = Tutor.EngineWrapper.Android.NetstatExecutorDelegates;
using Tutor.Foundation.Proto.Lark;

namespace Tutor.Logic.Live
{
    public sealed class LiveClientFactory
    {
        /// <summary>
        /// IntPtr.Zero means no client exists, and EngineManager calls Init only in that case.
        /// </summary>
        public static IntPtr LiveClientInstance { get; set; } = IntPtr.Zero;

        public static IntPtr MeasurerInstance { get; set; } = IntPtr.Zero;

        /// <summary>
        /// This holds the lark client passed to the engine. Destroy disposes it and sets it to
        /// null, and later header updates check for null before using it.
        /// </summary>
        private static LarkDelegates larkDeletages;

        private static global::Tutor.EngineWrapper.LiveClientConfig config;

        /// <summary>
        /// The delegate structs are kept in static fields, so everything they reference stays
        /// reachable after Init returns.
        /// </summary>
        private static global::Tutor.EngineWrapper.HttpDelegates httpDelegates;

        private static global::Tutor.EngineWrapper.LarkDelegates engineLarkDelegates;

        private static global::Tutor.EngineWrapper.MeasurerCallback measurerCallbacks;

        private static global::Tutor.EngineWrapper.LoggerDelegate loggerDelegate;

        private static global::Tutor.EngineWrapper.CacheExecutorDelegate cacheExecutorDelegate;


        private static global::Tutor.EngineWrapper.NetstatExecutorDelegates netstatExecutorDelegates;

        private static readonly object extensionLock = new object();

        /// <summary>
        /// This starts as a trivial task so the first header update has something to chain onto.
        /// </summary>
        private static Task extensionTask = Task.Factory.StartNew(() => { });

        public static void Init()
        {
            larkDeletages = LarkDelegates.Instance;
            config = new global::Tutor.EngineWrapper.LiveClientConfig();
            measurerCallbacks = new MeasurerCallback().CpoyToEngineMeasurerCallback();

            // Each callback set is converted through its Android base type into the engine struct,
            // then copied into a newly allocated unmanaged block on the config.
            httpDelegates = (global::Tutor.EngineWrapper.HttpDelegates)(BaseHttpDelegates)new global::Tutor.Logic.Android.HttpDelegates();
            config.HttpDelegates = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(global::Tutor.EngineWrapper.HttpDelegates)));
            Marshal.StructureToPtr(httpDelegates, config.HttpDelegates, false);

            engineLarkDelegates = (global::Tutor.EngineWrapper.LarkDelegates)(BaseLarkDelegates)larkDeletages;
		    config.LarkDelegates = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(global::Tutor.EngineWrapper.LarkDelegates)));
			Marshal.StructureToPtr(engineLarkDelegates, config.LarkDelegates, false);

			loggerDelegate = (global::Tutor.EngineWrapper.LoggerDelegate)(BaseLoggerDelegate)new global::Tutor.Logic.Android.LoggerDelegate();
			config.LoggerDelegate = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(global::Tutor.EngineWrapper.LoggerDelegate)));
			Marshal.StructureToPtr(loggerDelegate, config.LoggerDelegate, false);

            cacheExecutorDelegate = (global::Tutor.EngineWrapper.CacheExecutorDelegate)(BaseCacheExecutorDelegate)new global::Tutor.Logic.Android.CacheExecutorDelegate();
            config.CacheExecutorDelegate = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(global::Tutor.EngineWrapper.CacheExecutorDelegate)));
            Marshal.StructureToPtr(cacheExecutorDelegate, config.CacheExecutorDelegate, false);

            netstatExecutorDelegates = (global::Tutor.EngineWrapper.NetstatExecutorDelegates)(BaseNetstatExecutorDelegates)new global::Tutor.Logic.Android.NetstatExecutorDelegates();
			config.NetstatExecutorDelegates = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(global::Tutor.EngineWrapper.NetstatExecutorDelegates)));
			Marshal.StructureToPtr(netstatExecutorDelegates, config.NetstatExecutorDelegates, false);

            // The client is created only after every callback pointer on the config has been set.
            LiveClientInstance = TutorEngineAdapter.CreateLiveClient(config);
        }

        public static void Destroy()
        {
            // The measurer is destroyed first, because DestroyMeasurer passes the live client
            // handle that is cleared next.
            DestroyMeasurer();
            if (LiveClientInstance != IntPtr.Zero)
            {
                TutorEngineAdapter.DestroyLiveClient(LiveClientInstance);
                LiveClientInstance = IntPtr.Zero;
            }

            larkDeletages?.Dispose();
            larkDeletages = null;
        }

        #region Measurer

        /// <summary>
        /// Any running measurer is stopped before a new one starts. Teacher maps to 1002, assistant
        /// to 1001 and every other type to 1000.
        /// </summary>
        public static void MeasurerStart(int roomid, UserType type)
        {
            DestroyMeasurer();
            int userType;
            switch (type)
            {
                case UserType.Teacher:
                    userType = 1002;
                    break;
                case UserType.Assistant:
                    userType = 1001;
                    break;
                default:
                    userType = 1000;
                    break;
            }
            var measurerMeasurerConfig = new MeasurerConfigWpf
            {
                user_role = userType,
                room_id = roomid,
                net = EngineNetworkType.LAN,
                app_version = VersionHelper.GetExecutionVersion(),
                app_type = AppType.PC,
                engine_version = ConcurrentEngineTuple.GetEngineVersion(),
                product_id = AppEnvironment.Product.ProductId,
                scheduleServer = $"{DomainManager.GetInstance().TutorMainDomain}",
            };
            // Creates the measurer against the current LiveClientInstance, and DestroyMeasurer
            // later releases it with that same handle.
            MeasurerInstance = TutorEngineAdapter.CreateMeasurer(LiveClientInstance, measurerMeasurerConfig);
            TutorEngineAdapter.MeasurerStart(MeasurerInstance, measurerCallbacks);
        }

        public static void UpdateLarkHeaderExtension(Dictionary<string, string> values)
        {
            // The lock makes concurrent callers chain one after another instead of onto the same
            // predecessor. Default continuations run even if an earlier update threw. The
            // dictionary is read when the continuation runs, not at the call.
            lock (extensionLock)
            {
                extensionTask = extensionTask.ContinueWith(_ =>
                {
                    larkDeletages?.UpdateExtension(values.Select(x => new KeyValue() { Key = x.Key, Value = x.Value }).ToList());
                });
            }
        }

        public static void RemoveLarkHeaderExtension()
        {
            lock (extensionLock)
            {
                extensionTask = extensionTask.ContinueWith(_ =>
                {
                    // Passing null makes the lark client clear its extensions and send a fresh
                    // header.
                    larkDeletages?.UpdateExtension(null);
                });
            }
        }

        private static void DestroyMeasurer()
        {
            if (MeasurerInstance != IntPtr.Zero)
            {
                TutorEngineAdapter.MeasurerStop(MeasurerInstance);
                TutorEngineAdapter.DestroyMeasurer(LiveClientInstance, MeasurerInstance);
                MeasurerInstance = IntPtr.Zero;
            }
        }
        #endregion
    }
}
