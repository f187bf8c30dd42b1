/*
 * Lists student header cells for one team and adds two behaviours on top. While loaded, it listens
 * on the MvvmLight default Messenger for LargeMentorNotificationScrollMessage and scrolls the
 * matching student's row into view. Registering on Loaded and unregistering on Unloaded keep
 * unloaded controls from receiving these messages. Hovering a header cell positions a shared
 * StudentInfoCard beside it and shows it, and the card is hidden again once the mouse has left
 * both the cell and the card.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Foundation.Util.Extension;

namespace Tutor.Student.MVVM.Control
{
    public partial class FixedWidthScrollViewer
    {
        /// <summary>
        /// Layout sizes in device-independent pixels: the card's height, the height of each header
        /// row, how far the card is raised above its row, and the card's left margin.
        /// </summary>
        private const double StudentInfoCardDesignHeight = 318;
        private const double StudentInfoCellHeaderHeight = 66;
        private const double StudentInfoMaxYOffset = 20;
        private const double StudentInfoXOffset = 98;

        public FixedWidthScrollViewer()
        {
            InitializeComponent();
        }

        private void FixedWidthScrollViewer_OnLoaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Register<LargeMentorNotificationScrollMessage>(this, OnScrollMessage);
        }

        private void FixedWidthScrollViewer_OnUnloaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister(this);
        }

        private void OnScrollMessage(LargeMentorNotificationScrollMessage message)
        {
            var datamodel = DataContext as MentorToolSubViewModel;
            if (datamodel == null)
            {
                return;
            }
            if (message.TeamId == datamodel.Team.TeamId)
            {
                // If the user is not in StudentStates, the index ends equal to the count, one row
                // past the last.
                var studentIndex = 0;
                //找到学生所属的Index
                foreach (var studentState in datamodel.StudentStates)
                {
                    if (studentState.UserId == message.UserId)
                    {
                        break;
                    }
                    studentIndex++;
                }

                var windownew = this.GetContainerWindow();
                if (windownew == null)
                {
                    return;
                }
                // The extra top allowance is 165 when the window is maximized and one row height
                // otherwise.
                var nexttop = windownew.WindowState == WindowState.Maximized ? 165 : StudentInfoCellHeaderHeight;

                //Scroll到该studentIndex
                var finalOffset = System.Math.Max(
                    StudentInfoCellHeaderHeight*studentIndex - (
                        (FixedScrollViewer.ViewportHeight - StudentInfoCellHeaderHeight)/2 - (nexttop)),0);
                // Places the row (ViewportHeight - 66) / 2 - nexttop below the viewport top, with
                // the offset clamped to zero for early rows. With a 600-high viewport, a normal
                // window and index 10, the offset is 660 - (267 - 66) = 459, so the row sits 201
                // below the top.
                FixedScrollViewer.ScrollToVerticalOffset(finalOffset);
            }
        }

        /// <summary>
        /// 鼠标进入Cell
        /// </summary>
        private void InfoCellHeader_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Expects the event's original source to be the header cell itself; the cast throws
            // for any other element.
            StudentOnlineStatisticsInfoHeaderCell infoHeader = ((StudentOnlineStatisticsInfoHeaderCell)e.OriginalSource);
            //可能正处于点赞动画(cancel) 点击
            infoHeader.CancelAnimation();
            FrameworkElement container = InfoHeaderItemsControl.ContainerFromElement(infoHeader) as FrameworkElement;
            if (container != null)
            {
                var point = container.TransformToVisual(FixedScrollViewer).Transform(new Point(0, 0));
                var dataContext = infoHeader.DataContext as StudentOnlineStatisticsDataModel;
                if (dataContext == null)
                {
                    return;
                }
                // The card starts 20 above the cell's top when there is room, otherwise at the
                // cell's top or at 0. If it would overflow the viewer, its bottom is placed 20
                // below the cell's bottom, or flush with the viewer's bottom when even that
                // overflows. With ActualHeight 500, Y 100 gives 80, Y 300 gives 68 and Y 450 gives
                // 182.
                double y = System.Math.Max(point.Y, 0);

                if (point.Y - StudentInfoMaxYOffset >= 0)
                {
                    y = point.Y - StudentInfoMaxYOffset;
                }

                if (y + StudentInfoCardDesignHeight > FixedScrollViewer.ActualHeight)
                {
                    if (point.Y + StudentInfoCellHeaderHeight + StudentInfoMaxYOffset > FixedScrollViewer.ActualHeight)
                    {
                        y = FixedScrollViewer.ActualHeight - StudentInfoCardDesignHeight;
                    }
                    else
                    {
                        y = point.Y + StudentInfoMaxYOffset - StudentInfoCardDesignHeight + StudentInfoCellHeaderHeight;
                    }
                }

                StudentInfoCard.DataContext = new StudentInfoCardDataModel(dataContext.UserId, dataContext.TeamId, dataContext.Nickname);
                StudentInfoCard.Margin = new Thickness(StudentInfoXOffset, y, 0, 0);
                StudentInfoCard.Visibility = Visibility.Visible;
            }
        }

        private void InfoCellHeader_OnMouseLeave(object sender, MouseEventArgs e)
        {
            //检测鼠标位置。若离开Header区域，但是位于InfoCard位置之上，则继续显示InfoCard
            var pos = e.GetPosition(StudentInfoCard);

            // The position is in the card's own coordinates, so anything within its width and
            // height means the pointer moved onto the card.
            if (0 <= pos.X && 0 <= pos.Y && pos.X <= StudentInfoCard.ActualWidth && pos.Y <= StudentInfoCard.ActualHeight)
            {
                return;
            }
            StudentInfoCard.Visibility = Visibility.Collapsed;
        }

        private void StudentInfoCard_OnMouseLeave(object sender, MouseEventArgs e)
        {
            StudentInfoCard.Visibility = Visibility.Collapsed;
        }
    }
}
