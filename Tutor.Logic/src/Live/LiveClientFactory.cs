/*
 * Owns the process-wide native live client and its network measurer as static handles. Init builds
 * the engine delegate structs, copies each into unmanaged memory, records the pointers in a
 * LiveClientConfig and creates the client. MeasurerStart then runs one measurement at a time
 * against that client. Destroy stops the measurer before releasing the client and the lark
 * delegates. Header extension updates go to the lark delegates on a background task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Tutor.EngineWrapper;
using static Tutor.Foundation.Service.AppEnvironment;
using Tutor.Foundation.Util;
using Tutor.Logic.URL;

namespace Tutor.Logic.Live
{
    public sealed class LiveClientFactory
    {
        public static IntPtr LiveClientInstance { get; set; } = IntPtr.Zero;

        public static IntPtr MeasurerInstance { get; set; } = IntPtr.Zero;

        /// <summary>
        /// Kept apart from its engine struct so header extensions can be updated through it and
        /// Destroy can dispose it.
        /// </summary>
        private static LarkDelegates larkDeletages;

        private static LiveClientConfig config;

        /// <summary>
        /// These static fields keep every marshalled delegate reachable, so the function pointers
        /// the engine holds stay valid for as long as the client runs.
        /// </summary>
        private static EngineWrapper.HttpDelegates httpDelegates;

        private static EngineWrapper.EngineLarkDelegates engineLarkDelegates;

        private static EngineWrapper.MeasurerCallback measurerCallbacks;

        private static EngineWrapper.LoggerDelegate loggerDelegate;

        private static EngineWrapper.CacheExecutorDelegate cacheExecutorDelegate;

        private static EngineWrapper.NetstatExecutorDelegates netstatExecutorDelegates;

        private static readonly object extensionLock = new object();

        private static Task extensionTask = Task.Factory.StartNew(() => { });

        public static void Init()
        {
            larkDeletages = LarkDelegates.Instance;
            config = new LiveClientConfig();
            measurerCallbacks = new MeasurerCallback().CpoyToEngineMeasurerCallback();

            httpDelegates = (BaseHttpDelegates)(new HttpDelegates());
            // Each struct is copied into newly allocated unmanaged memory, so fDeleteOld is false:
            // there is no earlier content to free.
            config.HttpDelegates = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(EngineWrapper.HttpDelegates)));
            Marshal.StructureToPtr(httpDelegates, config.HttpDelegates, false);

            engineLarkDelegates = ((BaseLarkDelegates)larkDeletages);

            config.LarkDelegates = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(EngineWrapper.EngineLarkDelegates)));
            Marshal.StructureToPtr(engineLarkDelegates, config.LarkDelegates, false);


            loggerDelegate = (BaseLoggerDelegate)(new LoggerDelegate());
            config.LoggerDelegate = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(EngineWrapper.LoggerDelegate)));
            Marshal.StructureToPtr(loggerDelegate, config.LoggerDelegate, false);

            cacheExecutorDelegate = (BaseCacheExecutorDelegate)(new CacheExecutorDelegate());
            config.CacheExecutorDelegate = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(EngineWrapper.CacheExecutorDelegate)));
            Marshal.StructureToPtr(cacheExecutorDelegate, config.CacheExecutorDelegate, false);

            netstatExecutorDelegates = (BaseNetstatExecutorDelegates)(new NetstatExecutorDelegates());
            config.NetstatExecutorDelegates = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(EngineWrapper.NetstatExecutorDelegates)));
            Marshal.StructureToPtr(netstatExecutorDelegates, config.NetstatExecutorDelegates, false);

            // All five delegate pointers must be set in config before the client is created.
            LiveClientInstance = EngineWrapper.TutorEngineAdapter.CreateLiveClient(config);
        }

        public static void Destroy()
        {
            // The measurer goes first because destroying it still needs the live client handle.
            DestroyMeasurer();
            if (LiveClientInstance != IntPtr.Zero)
            {
                EngineWrapper.TutorEngineAdapter.DestroyLiveClient(LiveClientInstance);
                LiveClientInstance = IntPtr.Zero;
            }
            larkDeletages?.Dispose();
            larkDeletages = null;
        }

        /// <summary>
        /// Requires Init to have run, because the measurer is created from LiveClientInstance and
        /// reports through measurerCallbacks.
        /// </summary>
        public static void MeasurerStart(int roomid, Foundation.Json.UserType type)
        {
            // Any running measurer is stopped and destroyed first, so starting twice leaves only
            // the newest one.
            DestroyMeasurer();
            // STUDENT maps to 1001, TEACHER to 1002, and any other type to 1000.
            int role = 1000;
            switch (type)
            {
                case Foundation.Json.UserType.Student:
                    role = 1001;
                    break;
                case Foundation.Json.UserType.Teacher:
                    role = 1002;
                    break;
                default:
                    role = 1000;
                    break;
            }
            // The network type is always reported as Wi-Fi here, and a null main domain becomes an
            // empty schedule server string.
            MeasurerConfigWpf config = new MeasurerConfigWpf
            {
                user_role = role,
                room_id = roomid,
                net = EngineNetworkType.eNET_REACHABLE_VIA_WIFI,
                app_version = (CppString)VersionHelper.GetExecutionVersion(),
                app_type = global::TutorEngineAdapter.sylafen.AppType.MBIZ_P,
                engine_version = (CppString)ConcurrentEngineTuple.GetEngineVersion(),
                product_id = Product.ProductId,
                scheduleServer = (CppString)(Logic.URL.DomainManager.GetInstance().TutorMainDomain ?? ""),
            };
            MeasurerInstance = EngineWrapper.TutorEngineAdapter.CreateMeasurer(LiveClientInstance, config);
            EngineWrapper.TutorEngineAdapter.MeasurerStart(MeasurerInstance, measurerCallbacks);
        }

        public static void UpdateLarkHeaderExtension(Dictionary<string, string> values)
        {
            // Runs on a thread-pool task so the caller does not wait on the lark delegates. If
            // Destroy has already cleared them, the update is skipped.
            lock (extensionLock)
            {
                extensionTask = extensionTask.ContinueWith(_ =>
                {
                    larkDeletages?.UpdateExtension(values.Select(x => new Foundation.Proto.Lark.KeyValue
                    {
                        Key = x.Key,
                        Value = x.Value
                    }).ToList());
                });
            }
        }

        public static void RemoveLarkHeaderExtension()
        {
            lock (extensionLock)
            {
                extensionTask = extensionTask.ContinueWith(_ =>
                {
                    larkDeletages?.UpdateExtension(null);
                });
            }
        }

        private static void DestroyMeasurer()
        {
            // Resetting the handle to Zero after stopping and destroying makes repeated calls do
            // nothing.
            if (MeasurerInstance != IntPtr.Zero)
            {
                EngineWrapper.TutorEngineAdapter.MeasurerStop(MeasurerInstance);
                EngineWrapper.TutorEngineAdapter.DestroyMeasurer(LiveClientInstance, MeasurerInstance);
                MeasurerInstance = IntPtr.Zero;
            }
        }
    }
}
