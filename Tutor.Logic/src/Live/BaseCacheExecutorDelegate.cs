/*
 * Declares the read, write and delete hooks behind the engine's key-value cache. A subclass
 * converts into the engine CacheExecutorDelegate struct wired to those three overrides.
 */
using Tutor.EngineWrapper;

namespace Tutor.Logic.Live
{
    public abstract class BaseCacheExecutorDelegate
    {
        /// <summary>
        /// Implementations return the bytes found through buf and their count through len.
        /// </summary>
        public abstract void OnReadCachesDelegateMethod(CppString key, ref byte[] buf, ref int len);

        public abstract void OnWriteCachesDelegateMethod(CppString key, CppBytes value);

        public abstract void OnDeleteCachesDelegateMethod(CppString key);

        public static implicit operator EngineWrapper.CacheExecutorDelegate(BaseCacheExecutorDelegate delegates)
        {
            return new EngineWrapper.CacheExecutorDelegate
            {
                OnReadCachesDelegateMethod = delegates.OnReadCachesDelegateMethod,
                OnWriteCachesDelegateMethod = delegates.OnWriteCachesDelegateMethod,
                OnDeleteCachesDelegateMethod = delegates.OnDeleteCachesDelegateMethod
            };
        }
    }
}
