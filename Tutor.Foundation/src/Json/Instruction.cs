/*
 * Maps one instruction line from the quiz detail JSON: its text and a flag saying whether to
 * highlight it. Both notify bindings when they change, and LessonJamDetailVo holds an array of
 * these.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	[JsonObject(MemberSerialization.OptIn)]
	public class Instruction : ObservableObject
	{
		#region property

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "content")]
		public string Content
		{
			get { return _content; }
			set { Set(ref _content, value, "Content"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "highlight")]
		public bool Highlight
		{
			get { return _highlight; }
			set { Set(ref _highlight, value, "Highlight"); }
		}

		private string _content;
		private bool _highlight;
		#endregion
	}
}
