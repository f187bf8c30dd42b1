/*
 * Tells the student a newer version exists and shows its change log. "Update now" opens the
 * updating window; "later" (not offered for a forced update) dismisses the notice until the next
 * check. Showing and Dismissed are shared by all instances, so one notice shows at a time.
 */
using System.Windows;
using Tutor.Logic.Update;

namespace Tutor.UI.View
{
    public partial class UpdateInfoWindow : Window
    {
        private readonly UpdateCheckInfoItem _item;

        public static bool Showing { get; set; }

        public static bool Dismissed { get; set; }

        public UpdateInfoWindow(UpdateCheckInfoItem item)
        {
            _item = item;
            InitializeComponent();
            VersionText.Text = "发现新版本 " + item.Version;
            ChangeLogText.Text = item.ChangeLog;
            if (item.UpdateState == UpdateState.ForceUpdate)
            {
                LaterButton.Visibility = Visibility.Collapsed;
            }
        }

        private void OnLater(object sender, RoutedEventArgs e)
        {
            Dismissed = true;
            Close();
        }

        private void OnUpdate(object sender, RoutedEventArgs e)
        {
            var forceUpdate = _item.UpdateState == UpdateState.ForceUpdate;
            var owner = Owner;
            Close();
            new UpdatingWindow(_item.Url, _item.Version, forceUpdate)
            {
                Owner = owner,
                CloseAction = () =>
                {
                    if (forceUpdate)
                    {
                        Application.Current.Shutdown();
                    }
                }
            }.ShowDialog();
        }

        private void OnClosed(object sender, System.EventArgs e)
        {
            Showing = false;
        }
    }
}
