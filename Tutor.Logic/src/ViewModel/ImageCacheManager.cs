/*
 * Keeps downloaded images in the cache folder, one file per URL and display size, and hands out
 * the local file's URI; an image already cached is not downloaded again.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Tutor.Foundation.Crypt;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.HTTP;

namespace Tutor.Logic.ViewModel
{
    public static class ImageCacheManager
    {
        public static async Task<Tuple<DownloadResult, string>> GetCachedImageUriAsync(string url, int width, int height, int timeout)
        {
            var fileName = GetCacheFileName(url, width, height);
            if (!System.IO.File.Exists(fileName))
            {
                using (var downloader = new FileDownloader(url, fileName))
                {
                    var result = await downloader.DownloadAsync(timeout).ConfigureAwait(false);
                    if (result != DownloadResult.Success)
                    {
                        return Tuple.Create(result, (string)null);
                    }
                }
            }
            return Tuple.Create(DownloadResult.Success, new Uri(fileName).AbsoluteUri);
        }

        public static async void GetCachedImageUriAsync(string url, int width, int height, Action<string> completeHandler, Action failedHandler, int timeout)
        {
            var result = await GetCachedImageUriAsync(url, width, height, timeout).ConfigureAwait(false);
            if (result.Item1 == DownloadResult.Success)
            {
                completeHandler?.Invoke(result.Item2);
            }
            else
            {
                failedHandler?.Invoke();
            }
        }

        /// <summary>
        /// Stores an image the program already has (for example one it uploaded) as the cached copy
        /// of url at that size, so it is not downloaded again. False when it cannot be written.
        /// </summary>
        public static bool TrySaveImageCache(BitmapSource image, string url, int width, int height)
        {
            try
            {
                using (var stream = System.IO.File.Create(GetCacheFileName(url, width, height)))
                {
                    Foundation.Util.ImageUtility.SaveStreamFromBitmapSource(image, stream);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string GetCacheFileName(string url, int width, int height)
        {
            var folder = Path.Combine(FileHelper.GetCacheFolder(), "Image");
            FileHelper.CreateDirectory(folder);
            return Path.Combine(folder, Md5.ComputeString($"{url}#{width}x{height}"));
        }
    }
}
