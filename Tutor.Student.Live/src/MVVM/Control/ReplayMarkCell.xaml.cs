/*
 * Shows one replay mark as a cell. When its data context becomes a ReplayMarkInfoWrapper, it
 * clears the old image and asks an image cache for the mark's thumbnail, building the bitmap on
 * the UI thread once a cached URL arrives. That callback checks the data context again, so a cell
 * that was rebound in the meantime ignores a late result. Delete and play clicks raise events
 * carrying the bound wrapper, and the play button is shown only while the pointer is over the
 * cell.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Tutor.Foundation.Util;
using Tutor.Logic;
using Tutor.Logic.URL;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.View;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// The wrapper is read with an "as" cast from DataContext, so it may be null when the cell is
    /// bound to something else.
    /// </summary>
    public class ReplayMarkActionEventArgs : System.EventArgs
    {
        public ReplayMarkActionEventArgs(ReplayMarkInfoWrapper infoWrapper)
        {
            this.InfoWrapper = infoWrapper;
        }
        public ReplayMarkInfoWrapper InfoWrapper { get; private set; }
    }

    /// <summary>
    /// ReplayMarkCell.xaml 的交互逻辑
    /// </summary>
    public partial class ReplayMarkCell : UserControl
    {
        public ReplayMarkCell()
        {
            InitializeComponent();
        }

        private void ReplayMarkCell_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Contexts that are not a wrapper, including null, leave the current image unchanged.
            if (!(this.DataContext is ReplayMarkInfoWrapper marker))
            {
                return;
            }

            // The image is cleared first so the previous mark's picture is not shown while the new
            // one loads.
            this.MarkImage.Source = null;

            DownloadImage(marker.MarkInfo.ImageId);
        }

        /// <summary>
        /// 下载图片
        /// </summary>
        /// <param name="imageId"></param>
        private void DownloadImage(string imageId)
        {
            if (string.IsNullOrEmpty(imageId))
            {
                this.MarkImage.Source = null;
                return;
            }
            var imageUri = UrlFactory.FormatPublicImageOssDownloadUrl(imageId);
            // Creating the bitmap and assigning MarkImage are wrapped in RunInUIThread, because
            // the callback may touch the control.
            ImageCacheManager.GetCachedImageUriAsync(imageUri, 200, 200, cachedUrl =>
            {
                UIHelper.RunInUIThread(() =>
                {
                    // If the cell now shows a mark with a different ImageId, this result belongs
                    // to the old mark and is dropped.
                    if (!(this.DataContext is ReplayMarkInfoWrapper current) || current.MarkInfo.ImageId != imageId) return;
                    try
                    {
                        var bmp = new System.Windows.Media.Imaging.BitmapImage();
                        bmp.BeginInit();
                        bmp.UriSource = new Uri(cachedUrl);
                        // OnLoad reads the whole image during EndInit, so the cached file is not
                        // held open afterward.
                        bmp.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                        bmp.CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.IgnoreColorProfile;
                        bmp.EndInit();
                        this.MarkImage.Source = bmp;
                        // The scaling mode is set before Freeze, because a frozen bitmap can no
                        // longer be modified.
                        System.Windows.Media.RenderOptions.SetBitmapScalingMode(bmp, System.Windows.Media.BitmapScalingMode.LowQuality);
                        bmp.Freeze();
                    }
                    catch (Exception e) when (e is NotSupportedException || e is System.IO.IOException || e is InvalidOperationException)
                    {
                        // Only these three exception types are logged and swallowed, leaving the
                        // image empty. Other exceptions propagate.
                        Logger.CommonLogger.Warn(e);
                    }
                });
            }, null, 300);
        }

        public delegate void ReplayMarkActionHandler(object sender, ReplayMarkActionEventArgs e);

        public event ReplayMarkActionHandler DeleteAction;
        public event ReplayMarkActionHandler PlayAction;

        private void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Handlers receive a null InfoWrapper if the DataContext is not a
            // ReplayMarkInfoWrapper.
            DeleteAction?.Invoke(this, new ReplayMarkActionEventArgs(this.DataContext as ReplayMarkInfoWrapper));
        }

        private void Play_OnClick(object sender, RoutedEventArgs e)
        {
            PlayAction?.Invoke(this, new ReplayMarkActionEventArgs(this.DataContext as ReplayMarkInfoWrapper));
        }

        private void MainContent_OnMouseEnter(object sender, MouseEventArgs e)
        {
            this.PlayButton.Visibility = Visibility.Visible;
        }

        private void UIElement_OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Hidden, unlike Collapsed, keeps the button's layout space, so the cell does not
            // reflow on hover.
            this.PlayButton.Visibility = Visibility.Hidden;
        }
    }
}
