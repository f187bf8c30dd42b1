/*
 * Adds a ban popup to a live page's chat list: clicking a student's chat message opens a small
 * button that bans that sender through the page's BanInfo. Only one popup is kept, in _popup;
 * opening a new one closes the old, and any change to the ban list closes it too. While it is open
 * the chat sub view model's CanAddToCollection is switched off and OnScrollMessage holds scrolling
 * back. Dispose detaches the ban-list handler added in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Tutor.Foundation.Chat;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.SubViewModel.ChatSubViewModel;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Foundation.Util.Extension;
using Tutor.UI.Control;
using System.Collections.Specialized;
using System.Windows.Media;

namespace Tutor.Student.MVVM.Mixin
{
    public class ChatAreaPopupMixin
    {
        private Popup _popup;

        public LargeLivePageViewModelBase Context { get; set; }
        public ResourceDictionary Resources { get; set; }

        public ChatAreaPopupMixin(
            LargeLivePageViewModelBase context,
            ResourceDictionary resources)
        {
            Context = context;
            Resources = resources;

            if (Context.BanInfo != null)
            {
                Context.BanInfo.BanInfos.CollectionChanged += BanInfosCollectionChanged;
            }
        }

        public void Dispose()
        {
            if (Context.BanInfo != null)
            {
                Context.BanInfo.BanInfos.CollectionChanged -= BanInfosCollectionChanged;
            }
        }


        public void ChatMessageItemClick(Grid sender)
        {
            if (sender.DataContext is ChatMessageItem)
            {
                ScrollViewer scrollViewer = sender.FindVisualParent<ScrollViewer>();
                ChatSubViewModelBase chatViewModel = scrollViewer.DataContext as ChatSubViewModelBase;
                if (chatViewModel == null)
                    return;
                // CanAddToCollection becomes true only when the content is shorter than the
                // visible area, so the list cannot scroll; this runs on every message click, even
                // ones that go on to show no popup.
                chatViewModel.Messages.CanAddToCollection = scrollViewer.ExtentHeight < scrollViewer.ViewportHeight;
            }

            if (!(sender.DataContext is ChatMessageItem item))
            {
                return;
            }

            // No popup is offered for ban notices, for messages from non-students, or while
            // everyone is banned.
            if (item.Item.IsBanInfo)
                return;

            // 只有学员发送的消息才能被禁言
            if (item.Item.UserRole != (int) Tutor.Foundation.Json.UserType.Student)
                return;

            if (Context.DataModel.RoomInfo.AllBan.AllBan)
                return;

            // The click handler reads the message back from the button's DataContext, which
            // CreatePopupButton set to this item, then closes the popup.
            Button button = CreatePopupButton(item, (s, a) =>
            {
                ChatMessageItem selectedMessageItem = (s as Button)?.DataContext as ChatMessageItem;
                Context.BanInfo.Ban(selectedMessageItem.Item);
                _popup.IsOpen = false;
            });

            button.Content = "禁言";
            // Places the button's left edge 94 units left of the clicked row's right edge and 5
            // units above its top.
            ShowPopup(button, sender, sender.ActualWidth - 94, -5);

        }

        /// <summary>
        /// Builds a 75 by 24 button with the same popover image for normal, hover, pressed and
        /// background; ClickMode.Press fires the handler on mouse down rather than on release.
        /// </summary>
        Button CreatePopupButton(object context, RoutedEventHandler handler)
        {
            var itemStyleRH = UI.View.ResourceHelper.FromResourceDictionary(Resources, "ButtonStyle");
            var imageRH = UI.View.ResourceHelper.FromResourceDictionary(Resources, "SharedImage");
            var button = new ImageBackgroundButton
            {
                NormalImage = new ImageBrush(imageRH.GetResource("BanPopover") as System.Windows.Media.Imaging.BitmapImage),
                HoverImage = new ImageBrush(imageRH.GetResource("BanPopover") as System.Windows.Media.Imaging.BitmapImage),
                PressedImage = new ImageBrush(imageRH.GetResource("BanPopover") as System.Windows.Media.Imaging.BitmapImage)
            };
            button.Background = new ImageBrush(imageRH.GetResource("BanPopover") as System.Windows.Media.Imaging.BitmapImage);
            button.Height = 24;
            button.Width = 75;
            button.Foreground = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            button.VerticalAlignment = VerticalAlignment.Center;
            button.HorizontalAlignment = HorizontalAlignment.Center;
            button.Style = itemStyleRH.GetResource("ImageBackgroundButtonBaseStyle") as Style;
            button.DataContext = context;
            button.ClickMode = ClickMode.Press;
            button.Click += handler;
            return button;
        }

        public void ShowPopup(Button button, object sender, double horizontalOffset = 0, double verticalOffset = 0)
        {
            if (!(sender is UIElement targetElement))
            {
                return;
            }

            // The chat sub view model found here is captured by the Opened and Closed handlers
            // below; when none is found, those handlers do nothing.
            ChatSubViewModelBase liveAssist = GetSubViewModelFromSender(sender as FrameworkElement);
            
            // 关闭之前的禁言界面
            if (_popup != null)
            {
                _popup.IsOpen = false;
            }

            _popup = new Popup();

            Panel.SetZIndex(button, Panel.GetZIndex(targetElement) + 1);

            _popup.Child = button;
            _popup.StaysOpen = false;

            _popup.LostFocus += (s, args) =>
            {
                _popup.IsOpen = false;
            };


            _popup.PlacementTarget = targetElement;
            _popup.Placement = PlacementMode.Relative;
            _popup.HorizontalOffset = horizontalOffset;
            _popup.VerticalOffset = verticalOffset;

            _popup.IsOpen = true;

            // 一定要获取焦点，以便失去焦点后能隐藏
            _popup.Focus();
            button.Focus();
            _popup.CaptureMouse();
            _popup.Opened += (o, e) =>
            {
                if (liveAssist == null)
                {
                    return;
                }
                liveAssist.Messages.CanAddToCollection = false;
            };
            _popup.Closed += (o, e) =>
            {
                if (liveAssist == null)
                {
                    return;
                }
                liveAssist.Messages.CanAddToCollection = liveAssist.IsChatListViewInBottom;
            };
        }

        /// <summary>
        /// Message and ban-notice elements resolve through their enclosing ScrollViewer's
        /// DataContext; a XiaoLargeLivePageViewModel yields its Chat sub view model, and anything
        /// else is cast, giving null when it is not a ChatSubViewModelBase.
        /// </summary>
        private ChatSubViewModelBase GetSubViewModelFromSender(FrameworkElement sender)
        {
            object datacontext = sender.DataContext;
            if (datacontext is BanInfo || datacontext is ChatMessageItem)
            {
                datacontext = sender.FindVisualParent<ScrollViewer>().DataContext;
            }

            if (datacontext is XiaoLargeLivePageViewModel)
            {
                return (datacontext as XiaoLargeLivePageViewModel).Chat;
            }

            return datacontext as ChatSubViewModelBase;
        }

        /// <summary>
        /// Returns true when an open popup holds the ban button, after marking the chat as having a
        /// pending new message and not at the bottom so the caller can skip scrolling; otherwise
        /// returns false.
        /// </summary>
        public bool OnScrollMessage(ChatSubViewModelBase arg)
        {
            if (_popup != null && _popup.IsOpen && (_popup.Child is Button))
            {
                arg.HasNewMessageToScroll = true;
                arg.IsChatListViewInBottom = false;
                return true;
            }

            return false;
        }

        private void BanInfosCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Closing is sent to the UI thread because WPF popups may only be touched there; any
            // ban-list change closes the popup, including the ban just made from it.
            UIHelper.RunInUIThread(() =>
            {
                if (_popup != null)
                {
                    _popup.IsOpen = false;
                }
            });
        }
    }
}
