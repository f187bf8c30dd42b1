/*
 * Shows a user's avatar and loads it when AvatarId changes. The change callback calls
 * RequestAvatarImageAsync. That method builds a URL from Type and twice Radius. It reuses a
 * BitmapImage from a static cache shared by all instances when one exists. Otherwise it asks
 * ImageCacheManager for a local file, loads that file on the UI thread and caches it. Radius and
 * Type are only read when a request starts and have no change callbacks, so they must be set
 * before AvatarId; changing them later does not reload the image.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Logic.URL;
using Tutor.Logic.ViewModel;
using System.Windows.Media;

namespace Tutor.UI.Control
{
    /// <summary>
    /// AvatarImageControl
    /// </summary>
    public partial class AvatarImageControl : UserControl
    {
        /// <summary>
        /// Radius is truncated to int and doubled for the URL and the download size; for example,
        /// 24.7 gives 48.
        /// </summary>
        public static readonly DependencyProperty RadiusProperty =
            DependencyProperty.Register(
            "Radius",
            typeof(Double),
             typeof(AvatarImageControl),
            new FrameworkPropertyMetadata(0.0));
 
        /// <summary>
        /// Tutor and Examiner use FormatTutorImageUrl; every other value uses FormatApeImageUrl.
        /// The default is Tutor.
        /// </summary>
        public static readonly DependencyProperty TypeDependencyProperty =
            DependencyProperty.Register(
            "Type",
            typeof (UserType),
             typeof (AvatarImageControl),
            new FrameworkPropertyMetadata(UserType.Tutor));

        /// <summary>
        /// Only this property has a change callback, so only setting AvatarId starts a load. The
        /// callback does not run when the new value equals the old one.
        /// </summary>
        public static readonly DependencyProperty AvatarIdDependencyProperty =
            DependencyProperty.Register(
            "AvatarId",
            typeof(string),
            typeof(AvatarImageControl),
            new FrameworkPropertyMetadata(string.Empty, OnAvatarIdChangedAsync));

        public AvatarImageControl()
        {
            this.InitializeComponent();
            RenderOptions.SetBitmapScalingMode(FallbackAvatarImage, BitmapScalingMode.LowQuality);

        }
        /// <summary>
        /// Get or set avatar id 
        /// </summary>
        public String AvatarId
        {
            get
            {
                return (String)GetValue(AvatarIdDependencyProperty);
            }
            set
            {
                SetValue(AvatarIdDependencyProperty, value);
            }
        }

        /// <summary>
        /// Get or set type
        /// </summary>
        public UserType Type
        {
            get
            {
                return (UserType)GetValue(TypeDependencyProperty);
            }
            set
            {
                SetValue(TypeDependencyProperty, value);
            }
        }

        /// <summary>
        /// Radius of image
        /// </summary>
        public Double Radius
        {
            get
            {
                return (Double)GetValue(RadiusProperty);
            }
            set
            {
                SetValue(RadiusProperty, value);
            }
        }

        /// <summary>
        /// Set image after avatar id changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
         private static async void OnAvatarIdChangedAsync(DependencyObject d, DependencyPropertyChangedEventArgs e)
         {
             // Because this is async void and nothing can await it, exceptions from the request
             // are caught and logged here.
             var avatarControl = d as AvatarImageControl;
             try
             {
                 if (avatarControl != null)
                 {
                     // NewValue is null-propagated, so a null AvatarId clears the image just as an
                     // empty one does.
                     await avatarControl.RequestAvatarImageAsync(e.NewValue?.ToString());
                 }
             }
             catch (Exception exception)
             {
                 Logger.CommonLogger.Info(exception, "avatar image async");
             }
         }
      
           // cache of loaded avatar images by url
            private static Dictionary<string, BitmapImage > cacheDic = new Dictionary<string, BitmapImage >();

            #region 辅助方法

            /// <summary>
            /// Request avatar image
            /// </summary>
            /// <param name="avatarId"></param>
            public async Task RequestAvatarImageAsync(string avatarId)
            {

                // Clears the current image first, so the old avatar is not shown during loading or
                // when the id is empty.
                AvatarImage.Source = null;
                if (string.IsNullOrEmpty(avatarId))
                {
                    return;
                }

                string url;
                // The size is part of the URL, so different radii make different URLs and separate
                // cache entries.
                if (Type == UserType.Tutor || Type == UserType.Examiner)
                {
                    url = UrlFactory.FormatTutorImageUrl(avatarId, ((int)Radius) * 2);
                }
                else
                {
                    url = UrlFactory.FormatApeImageUrl(avatarId, ((int)Radius) * 2);
                }
                // A cache hit is assigned at once with no download. Entries are only ever added,
                // so each URL's bitmap stays for the life of the process.
                if (cacheDic.ContainsKey(url))
                {
                   AvatarImage.Source = cacheDic[url];
                }
                else
                {
                    // Asks for a local file URI of the image at the diameter in width and height.
                    // Only a Success result is shown; any other result leaves the image cleared.
                    Tuple<DownloadResult, string> result = await ImageCacheManager.GetCachedImageUriAsync(url, ((int)Radius) * 2,  ((int)Radius) * 2, 300);
                        if (result.Item1 == DownloadResult.Success)
                        {
                            // The bitmap is built on the UI thread because it is assigned to
                            // AvatarImage, a UI element.
                            UIHelper.RunInUIThread(() =>
                            {
                                try
                                {
                                    var bitmap = new BitmapImage();
                                    bitmap.BeginInit();
                                    bitmap.UriSource = new Uri(result.Item2, UriKind.Absolute);
                                    // OnLoad reads the whole file during EndInit, so the file is
                                    // not needed afterwards and the bitmap can be frozen and
                                    // shared.
                                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                    bitmap.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                                    bitmap.EndInit();
                                    // Checked again because another control may have stored the
                                    // same URL while this download was running.
                                    if (!cacheDic.ContainsKey(url))
                                    {
                                        cacheDic.Add(url, bitmap);
                                    }

                                    if (avatarId == AvatarId)
                                    {
                                        AvatarImage.Source = bitmap;
                                    }
                                    RenderOptions.SetBitmapScalingMode(bitmap, BitmapScalingMode.LowQuality);
                                    // Freezing makes the cached bitmap immutable so every control
                                    // hitting this URL can reuse it. The scaling mode is set just
                                    // before this, because a frozen object cannot be changed.
                                    bitmap.Freeze();
                                }
                                catch (Exception ex)
                                {
                                    // A bad file or URI is logged and leaves the image empty.
                                    Logger.CommonLogger.Warn(ex);
                                }
                            });
                        }
                    }
                    
            }
  

            #endregion

    }
}
