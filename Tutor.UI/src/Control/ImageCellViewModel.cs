/*
 * Holds the loading state and the decoded bitmap for one image cell. LoadImage raises the loading
 * flag and asks ImageCacheManager for a cached copy of the image's download URL, passing success
 * and failure callbacks. On success the cached URI is decoded into a BitmapImage on the UI thread
 * and published through Image; on failure only the flags change. Properties notify through
 * MvvmLight's Set so the view can bind to them.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight;
using Tutor.Foundation.Util;
using Tutor.Logic.URL;
using Tutor.Logic.ViewModel;

namespace Tutor.UI.Control
{
    public class ImageCellViewModel : ViewModelBase
    {
        /// <summary>
        /// Passed unchanged to GetCachedImageUriAsync as its timeout argument.
        /// </summary>
        private const int ImageDownloadTimeout = 10;
        
        private bool _isImageLoading;
        public bool IsImageLoading
        {
            get
            {
                return _isImageLoading;
            }
            set
            {
                Set(() => IsImageLoading, ref _isImageLoading, value);
            }
        }

        private bool _isImageLoadFailed;
        public bool IsImageLoadFailed
        {
            get
            {
                return _isImageLoadFailed;
            }
            set
            {
                Set(() => IsImageLoadFailed, ref _isImageLoadFailed, value);
            }
        }

        private BitmapSource _image;
        public BitmapSource Image
        {
            get
            {
                return _image;
            }
            set
            {
                Set(() => Image, ref _image, value);
            }
        }

        public void LoadImage(string imageId, int imageWidth, int imageHeight)
        {
            // A null or blank id returns without touching any state, so the previous image and
            // flags stay as they were.
            if (string.IsNullOrWhiteSpace(imageId))
            {
                return;
            }
            IsImageLoading = true;
            // Clears a failure left over from an earlier attempt so the view stops showing it
            // while this load runs.
            IsImageLoadFailed = false;
            ImageCacheManager.GetCachedImageUriAsync(UrlFactory.FormatPublicImageOssDownloadUrl(imageId), imageWidth, imageHeight, OnGetImageCompleted, OnGetImageFailed, ImageDownloadTimeout);
        }

        private void OnGetImageCompleted(string cachedUrl)
        {
            // The bitmap is built on the UI thread so it belongs to that thread's dispatcher, the
            // one that binds to Image.
            UIHelper.RunInUIThread(() =>
            {
                IsImageLoading = false;
                try
                {
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.UriSource = new Uri(cachedUrl, UriKind.Absolute);
                    // OnLoad reads the whole file during EndInit, so the cached file is not kept
                    // open and decode errors are thrown here inside the try.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    image.EndInit();
                    Image = image;
                    RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.Linear);
                    // Freezing makes the bitmap read-only and usable from other threads.
                    image.Freeze();
                }
                catch (Exception ex) when (ex is NotSupportedException || ex is IOException || ex is InvalidOperationException)
                {
                    IsImageLoadFailed = true;
                    Logger.CommonLogger.Warn(ex);
                }
            });
        }

        /// <summary>
        /// Leaves Image untouched, so an earlier successful image remains visible alongside the
        /// failed flag.
        /// </summary>
        private void OnGetImageFailed()
        {
            IsImageLoading = false;
            IsImageLoadFailed = true;
        }

        /// <summary>
        /// Drops the bitmap reference so it can be released when the cell is cleaned up.
        /// </summary>
        public override void Cleanup()
        {
            Image = null;
            base.Cleanup();
        }
    }
}
