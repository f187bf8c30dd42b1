/*
 * Code-behind for the about window: it binds an AboutViewModel, starts a download through
 * UpdateInfoHelper when the update button is clicked, and receives progress through
 * VersionChanged, which rewrites the button text and starts installation at step 5. The
 * _downloading flag links these two paths, so update clicks after step 4 do nothing.
 */
using System.Windows;
using System.Windows.Input;
using Tutor.Foundation.Update;

namespace Tutor.UI.View
{
	public partial class AboutWindow
	{
		private bool _downloading;

		public AboutWindow()
		{
			InitializeComponent();
			
			this.Context = new AboutViewModel();
			this.DataContext = this.Context;

			// 初始化 View Model 状态
			this.Context.UpdateButtonContent = "马上更新";
		}


		public void SetUpdateAvailable(bool available)
		{
			this.Context.UpdateAvailable = available;
		}

		private AboutViewModel Context { get; set; }

		public bool ForceUpdate
		{
			get; set;
		}

		private void OnCloseButton(object sender, RoutedEventArgs e)
		{
			UpdateInfoHelper.VersionUpdate = null;

			if (this.ForceUpdate)
			{
				Application.Current.Shutdown();
			}
			else
			{
				this.Close();
			}
		}

		private void OnUpdateApp(object sender, RoutedEventArgs e)
		{
			if (_downloading)
				return;

			UpdateInfoHelper.DownloadAsync();
		}

		public void VersionChanged(UpdateStateInfoItem item)
		{
			// 更新状态 4 - 设置为下载状态
			if (item.UpdateStep == 4)
			{
				_downloading = true;				
			}

			// 更新 下载百分比
			if (item.TotalSize > item.CurrentSize && item.CurrentSize>0)
			{
				// Multiplying before dividing keeps integer precision: 512 of 2048 gives 51200 /
				// 2048 = 25, shown as 25%.
				var percent = (int)((item.CurrentSize * 100) / item.TotalSize);
				string content = string.Format("已下载 {0}%", percent);
				this.Context.UpdateButtonContent = content;
			}

			// 更新状态 5 - 设置为下载成功，正在安装
			if (item.UpdateStep == 5)
			{
				this.Context.UpdateButtonContent = "请稍候";
				UpdateInfoHelper.Install();
			}
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			// DragMove only works while the left button is held, so moves without it return early.
			if (e.LeftButton != MouseButtonState.Pressed)
			{
				return;
			}

			this.DragMove();
		}

	}
}
