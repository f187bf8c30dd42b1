/*
 * Shows score and coin rankings in a draggable window. An outer tab control switches between the
 * score and coin rankings, and an inner coin tab control picks the coin list. Every tab change
 * scrolls back to the top, resets the view model's ranks, and reloads the visible ranking.
 * Reaching the bottom of a list loads the next page once. A static flag re-arms that load after
 * the user scrolls back more than 10 units from the bottom, and at that point the loading
 * indicators are also reset. These flags are static, so they are shared by all instances of the
 * window.
 */
using Tutor.Student.MVVM.ViewModel;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Tutor.Student.MVVM.View
{
	/// <summary>
	/// MentorRankWindow.xaml 的交互逻辑
	/// </summary>
	public partial class MentorRankWindow : Window
	{
		#region UI Properties
		private MentorRankViewModel Context { get; set; }
		#endregion

		#region Window Mangment
		public MentorRankWindow()
		{
			// The view model is assigned before InitializeComponent, so the XAML bindings find it
			// as they are created.
			this.DataContext = this.Context = new MentorRankViewModel();
			InitializeComponent();

			CoinRankTabControl.SelectedIndex = 0;
			
		}
		#endregion

		private void TabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// SelectionChanged is a bubbling routed event. Marking it handled keeps selection
			// changes from inner controls from reaching outer handlers again.
			e.Handled = true;

			ScrollViewerRefresh(sender);

			isScrollViewerBottom = false;
			Context.ResetRanks();

			if (ScoreRank.IsSelected)
			{
				Context.RefreshScoreRankItems();
				return;
			}

			// If the inner coin tab already shows its first page, the coin list is refreshed here.
			// Otherwise, setting SelectedIndex to 0 raises the inner control's own selection
			// change.
			if (CoinRankTabControl.SelectedIndex == 0)
			{
				Context.RefreshCoinRankItems();
			}
			else
			{
				CoinRankTabControl.SelectedIndex = 0;
			}
		}

		#region UI Interaction
		private void OnCloseButton(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void CoinTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			e.Handled = true;
			ScrollViewerRefresh(sender);

			Context.ResetRanks();
			isScrollViewerBottom = false;

			Context.RefreshCoinRankItems();
		}

		private void ScrollViewerRefresh(object sender)
		{
			// Besides the score list, every ScrollViewer that is a direct child of the tab
			// control's first visual child is also scrolled to the top.
			ScoreScrollViewer.ScrollToHome();

			if (sender is TabControl)
			{
				var tabControl = sender as TabControl;

				
				var count = VisualTreeHelper.GetChildrenCount(tabControl);
				if (count == 0) return;
				var sub_1 = VisualTreeHelper.GetChild(tabControl, 0);

				count = VisualTreeHelper.GetChildrenCount(sub_1);
				for (var i = 0; i < count; i++)
				{
					var sub_2 = VisualTreeHelper.GetChild(sub_1, i);
					var scroll = sub_2 as ScrollViewer;
					scroll?.ScrollToHome();
				}
			}
		}

		
		private static double bottomThreshold = 0.0001;
		private static bool isScrollViewerBottom = false;
		private static double rollbackValue = 10;

		/// <summary>
		/// 当滚动条滚动到最下面时，加载更多排行数据；
		/// </summary>
		private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			if (Context == null)
				return;

			if (e == null)
				return;

			// Scroll events with zero extent, as when the content is empty, are ignored.
			if (Math.Abs(e.ExtentHeight) < Double.Epsilon && Math.Abs(e.ExtentWidth) < Double.Epsilon)
				return;

			var positionObj = sender as ScrollViewer;
			if (positionObj == null)
				return;

			if (Context.IsDataRefreshing)
				return;

			double offset = positionObj.VerticalOffset;

			e.Handled = true;

			//当滚动条滚动到最下面时，加载更多数据
			if (!isScrollViewerBottom && Math.Abs(e.ExtentHeight - offset - e.ViewportHeight) < bottomThreshold)
			{
				if (ScoreRank.IsSelected)
				{
					Context.RefreshScoreRankItems(true);
				}
				else
				{
					Context.RefreshCoinRankItems(true);
				}
				

				isScrollViewerBottom = true;
			}
			else if (isScrollViewerBottom && Math.Abs(e.ExtentHeight - offset - e.ViewportHeight) > rollbackValue)
			{
				Context.ScoreShowLoadingWorker(false, false, true);
				Context.CoinShowLoadingWorker(false, false, true, Context.CoinTabIndex);
				isScrollViewerBottom = false;
			}
		}

		private void Window_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				// Dragging starts only when the left button is pressed within the height of the
				// title area.
				if (e.GetPosition(WindowGrid).Y < TitleGrid.ActualHeight)
				{
					this.DragMove();
				}
			}
		}
		#endregion
	}
}
