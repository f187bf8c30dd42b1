/*
 * Names the client's folders and cache files and wraps the few file operations the code shares.
 * Settings and cookies live in the roaming profile, logs, databases and caches in the local
 * profile, scratch files in the user's temp folder, and shipped resources next to the executable.
 * Getters of cache file names create the folder that holds the file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Tutor.Foundation.File.Simple
{
    public static class FileHelper
    {
        private const string AppFolderName = "Tutor";

        /// <summary>
        /// Search pattern of the crash dumps left in the temp folder.
        /// </summary>
        public const string DumpFileName = "*.dmp";

        public static string CrashFilePath => Path.Combine(GetTutorTempFolder(), "crash.xml");

        public static string GetTutorExecutableFolder()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string GetTutorResourceFolder()
        {
            return Path.Combine(GetTutorExecutableFolder(), "Resource");
        }

        public static string GetTutorRoamingFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppFolderName);
        }

        public static string GetTutorTempFolder()
        {
            return Path.Combine(Path.GetTempPath(), AppFolderName);
        }

        private static string GetTutorLocalFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppFolderName);
        }

        public static string GetLogFolder()
        {
            return Path.Combine(GetTutorLocalFolder(), "Log");
        }

        public static string GetSetupLogFolder()
        {
            return Path.Combine(GetTutorLocalFolder(), "SetupLog");
        }

        public static string GetDatabaseFolder()
        {
            return Path.Combine(GetTutorLocalFolder(), "Database");
        }

        public static string GetInstallDataCacheFolder()
        {
            return Path.Combine(GetTutorLocalFolder(), "Install");
        }

        public static string GetCacheFolder()
        {
            return Path.Combine(GetTutorLocalFolder(), "Cache");
        }

        public static string GetCacheExecutorFolder()
        {
            return Path.Combine(GetCacheFolder(), "Executor");
        }

        public static string GetReplayDataCacheFolder()
        {
            return Path.Combine(GetCacheFolder(), "Replay");
        }

        public static string GetAppBoxCacheFolder()
        {
            return Path.Combine(GetCacheFolder(), "AppBox");
        }

        public static string GetPdfCacheFolder()
        {
            return Path.Combine(GetCacheFolder(), "Pdf");
        }

        public static string GetPdfImageCacheFolder()
        {
            return Path.Combine(GetCacheFolder(), "PdfImage");
        }

        /// <summary>
        /// The downloaded keynote file of an episode: the Pdf cache, then the episode id, then the
        /// resource id as the file name.
        /// </summary>
        public static string GetPdfResourceCache(int episodeId, string resourceId)
        {
            var folder = Path.Combine(GetPdfCacheFolder(), episodeId.ToString());
            CreateDirectory(folder);
            return Path.Combine(folder, resourceId);
        }

        public static string GetPdfImageCache(string resourceId, int pageIndex)
        {
            var folder = GetPdfImageCacheFolder();
            CreateDirectory(folder);
            return Path.Combine(folder, $"{resourceId}_{pageIndex}.jpg");
        }

        public static string GetPdfViewerImageCache(string resourceId, int pageIndex)
        {
            var folder = Path.Combine(GetCacheFolder(), "PdfViewer", resourceId);
            CreateDirectory(folder);
            return Path.Combine(folder, $"{pageIndex}.jpg");
        }

        public static string GetPdfThumbnailCache(int episodeId, int pageId)
        {
            var folder = Path.Combine(GetCacheFolder(), "Thumbnail", episodeId.ToString());
            CreateDirectory(folder);
            return Path.Combine(folder, $"{pageId}.jpg");
        }

        public static string GetPdfLargeThumbnailCache(int episodeId, int pageId)
        {
            var folder = Path.Combine(GetCacheFolder(), "Thumbnail", episodeId.ToString());
            CreateDirectory(folder);
            return Path.Combine(folder, $"{pageId}_large.jpg");
        }

        public static void CreateDirectory(string folder)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        /// <summary>
        /// Deletes the file if it exists; a failure is swallowed and reported as false.
        /// </summary>
        public static bool TryDeleteFile(string fileName)
        {
            try
            {
                DeleteFile(fileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the file if it exists and lets a failure reach the caller.
        /// </summary>
        public static void DeleteFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                System.IO.File.Delete(fileName);
            }
        }

        public static void Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            System.IO.File.Copy(sourceFileName, destFileName, overwrite);
        }

        public static FileStream OpenToRead(string fileName)
        {
            return new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        /// <summary>
        /// Creates the holding folder when needed and truncates an existing file.
        /// </summary>
        public static FileStream OpenToWrite(string fileName)
        {
            var folder = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(folder))
            {
                CreateDirectory(folder);
            }
            return new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
        }

        /// <summary>
        /// The lines of the file, or none when the file does not exist.
        /// </summary>
        public static IEnumerable<string> ReadStrings(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
            {
                return new string[0];
            }
            return System.IO.File.ReadAllLines(fileName);
        }

        public static void AppendStrings(string fileName, string[] lines)
        {
            System.IO.File.AppendAllLines(fileName, lines);
        }
    }
}
