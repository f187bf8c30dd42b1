/*
 * Backs the engine cache with one file per key in a shared folder: a read returns the whole file,
 * a write replaces it, and a delete removes it.
 */
using System.IO;
using Tutor.EngineWrapper;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Util;

namespace Tutor.Logic.Live
{
    public class CacheExecutorDelegate : BaseCacheExecutorDelegate
    {
        /// <summary>
        /// The static constructor creates this folder before the type is first used. Write and
        /// delete create it again, so they still work if the folder is removed while running.
        /// </summary>
        public static readonly string CacheFolder = FileHelper.GetCacheExecutorFolder();

        static CacheExecutorDelegate()
        {
            CheckCacheFolder();
        }

        private static void CheckCacheFolder()
        {
            FileHelper.CreateDirectory(CacheFolder);
        }

        public override void OnReadCachesDelegateMethod(CppString key, ref byte[] buf, ref int len)
        {
            string fileName = GetCacheFileFullPathForKey((string)key);
            if (!File.Exists(fileName))
            {
                // A missing entry leaves buf and len as the engine passed them.
                return;
            }
            byte[] values = File.ReadAllBytes(fileName);
            buf = values;
            len = values.Length;
        }

        public override void OnWriteCachesDelegateMethod(CppString key, CppBytes value)
        {
            string fileName = GetCacheFileFullPathForKey((string)key);
            CheckCacheFolder();
            File.WriteAllBytes(fileName, value.ToBytes());
        }

        public override void OnDeleteCachesDelegateMethod(CppString key)
        {
            CheckCacheFolder();
            FileHelper.DeleteFile(GetCacheFileFullPathForKey((string)key));
        }

        private string GetCacheFileFullPathForKey(string key)
        {
            // Base64 output can contain '/', which would act as a path separator, so it becomes
            // '_'; '+' and '=' stay as they are.
            return Path.Combine(CacheFolder, Base64.Encode(key).Replace('/', '_'));
        }
    }
}
