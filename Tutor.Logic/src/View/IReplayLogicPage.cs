using System.Windows.Input;
using Tutor.Foundation.Interface;

namespace Tutor.Logic.View
{
	/// <summary>
	/// 复盘界面。
	/// </summary>
	public interface IReplayLogicPage : ILogicPage, ICleanupable
	{
		/// <summary>
		/// 当一个按键松开时。
		/// 用于后台接收视频快进、暂停的快捷键操作，在父界面来捕获键盘事件。
		/// </summary>
		void ReplayKeyUp(object sender, KeyEventArgs e);

		/// <summary>
		/// 当一个按键按下时
		/// 用于后台接收视频快进、暂停的快捷键操作，在父界面来捕获键盘事件，同视频界面的区别就是在答题界面中添加了可输入文字的文本框，在文本框获取焦点下，不触发对应的快捷键功能，只有在文本框失去焦点下，才触发对应的快捷键功能，符合答题的正常情况
		/// </summary>
		void ReplayKeyDown(object sender, KeyEventArgs e);
	}
}
