/*
 * Builds cache paths for an app package. Each app gets a folder named by its AppId under the
 * app-box cache, holding its package and configuration archives. Each archive unpacks beside
 * itself into a folder of the same name, where a marker file records a finished unpack.
 */
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Interface;

namespace Tutor.Foundation.Util.Extension
{
    public static class WebAppUtils
    {
        public const string UnzipCompleteMarkFileName = ".comp";
        public static string GetUnzipCompleteMarkFileName(string zipPath)
        {
            return System.IO.Path.Combine(GetUnzipFolder(zipPath), UnzipCompleteMarkFileName);
        }

        /// <summary>
        /// ChangeExtension with null strips the extension, so "cache\42\app.zip" becomes the folder
        /// "cache\42\app" and its marker is "cache\42\app\.comp".
        /// </summary>
        public static string GetUnzipFolder(string zipPath)
        {
            return System.IO.Path.ChangeExtension(zipPath, null);
        }

        public static string GetTargetFolder(IAppBoxInfo appBoxInfo)
        {
            return System.IO.Path.Combine(FileHelper.GetAppBoxCacheFolder(), appBoxInfo.AppId.ToString());
        }

        public static string GetAppZipPath(IAppBoxInfo appBoxInfo)
        {
            return System.IO.Path.Combine(GetTargetFolder(appBoxInfo), appBoxInfo.AppUrl);
        }

        public static string GetAppConfigZipPath(IAppBoxInfo appBoxInfo)
        {
            return System.IO.Path.Combine(GetTargetFolder(appBoxInfo), appBoxInfo.AppConfigUrl);
        }
    }
}
