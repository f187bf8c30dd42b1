/*
 * Shows a lesson's materials as a list of buttons and picks an icon for each material from its
 * file extension. The control copies the supplied list into Materials, and the XAML item template
 * binds to it by element name. Each button's DataContext is therefore one material, and a click
 * passes that material's Url to the launcher. MaterialIconConverter loads its four icons once, in
 * its static constructor, and every conversion returns one of those shared images.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using Tutor.Foundation.Json;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Util;

namespace Tutor.Student.MVVM.Control {
    /// <summary>
    /// Interaction logic for EpisodeMaterialListControl.xaml
    /// </summary>
    public partial class EpisodeMaterialListControl : UserControl {

        /// <summary>
        /// Invoked by the close button; when it is unset, the click does nothing.
        /// </summary>
        public Action CloseHandler { get; set; }
        public ObservableCollection<EpisodeMaterialVo> Materials { get; private set; }

        public EpisodeMaterialListControl(List<EpisodeMaterialVo> materials) {
            // Filled before InitializeComponent so the ElementName binding finds a populated
            // collection; a null list makes the ObservableCollection constructor throw.
            Materials = new ObservableCollection<EpisodeMaterialVo>(materials);
            InitializeComponent();
        }

        private void OnClose(object sender, RoutedEventArgs e) {
            CloseHandler?.Invoke();
        }

        private void OnDownloadButtonClick(object sender, RoutedEventArgs e) {
            // The item template sets each button's DataContext to its material, so the cast is
            // null only when the sender is not such a button or its context is not a material, and
            // those clicks are ignored.
            EpisodeMaterialVo material = (sender as Button)?.DataContext as EpisodeMaterialVo;
            if (material == null) {
                return;
            }
            LauncherUtil.LaunchUrlWithDefaultBrowser(material.Url);
        }
    }

    public class MaterialIconConverter : OneWayValueConverterBase {

        private static readonly BitmapImage PdfIcon;
        private static readonly BitmapImage JpgIcon;
        private static readonly BitmapImage Mp4Icon;
        private static readonly BitmapImage OtherIcon;

        static MaterialIconConverter() {
            PdfIcon = LoadImage("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/Material_Icon_Pdf.png");
            JpgIcon = LoadImage("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/Material_Icon_Jpg.png");
            Mp4Icon = LoadImage("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/Material_Icon_Mp4.png");
            OtherIcon = LoadImage("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/Material_Icon_Other.png");
        }

        private static BitmapImage LoadImage(string uri) {
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(uri, UriKind.RelativeOrAbsolute);
            image.EndInit();
            // Freezing makes the image immutable and usable from any thread, so one static
            // instance can be shared by every converted item.
            image.Freeze();
            return image;
        }

        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Matching is on the lower-cased extension without a dot: "PDF" gives PdfIcon, but
            // ".pdf" or null falls to OtherIcon, and png shares the jpg icon.
            string fileExtension = (value as string)?.ToLower();
            if (string.IsNullOrEmpty(fileExtension)) {
                return OtherIcon;
            }
            switch (fileExtension) {
                case "pdf":
                    return PdfIcon;
                case "jpg":
                case "png":
                    return JpgIcon;
                case "mp4":
                    return Mp4Icon;
                default:
                    return OtherIcon;
            }
        }

    }

}
