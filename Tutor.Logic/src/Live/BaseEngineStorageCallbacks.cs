/*
 * Storage for the engine is supplied by subclassing BaseEngineStorageCallbacks. The extension
 * method then binds that instance's Get and Set as GetCallback and SetCallback delegates inside a
 * new EngineStorageCallbacks for the engine to call.
 */
using System;
using TutorEngineAdapter.sylafen;

namespace Tutor.Logic.Live
{
    /// <summary>
    /// 存储回调
    /// </summary>
    public abstract class BaseEngineStorageCallbacks
    {
        public abstract int Get(String key,out IntPtr data,ref int length);

        public abstract int Set(String key, IntPtr data,int length);
    }


    public static class BaseEngineStorageCallbacksExtension
    {
        public static EngineStorageCallbacks CopyToEngineStorageCallbacks(this BaseEngineStorageCallbacks callback)
        {
            var ecs = new EngineStorageCallbacks
            {
                OnGetData = new GetCallback(callback.Get),
                OnSetData = new SetCallback(callback.Set)
            };
            return ecs;
        }
    }
}
