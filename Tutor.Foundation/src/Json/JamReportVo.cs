/*
 * Maps a quiz report response: the user id, the nested report, its chapters, and three URL
 * prefixes for single, wrong and all questions. Only marked members come from the JSON, and a null
 * leaves the member unset, so each reference here may be null. Setters raise change notifications
 * only when the value differs.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	[JsonObject(MemberSerialization.OptIn)]
	public class JamReportVo : ObservableObject
	{
		#region property

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userId")]
		public int UserId
		{
			get { return _userId; }
			set { Set(ref _userId, value, "UserId"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "jamReport")]
		public LessonJamReportVo LessonJamReport
		{
			get { return _lessonJamReport; }
			set { Set(ref _lessonJamReport, value, "LessonJamReport"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "chapters")]
		public JamChapterVo[] Chapters
		{
			get { return _chapters; }
			set { Set(ref _chapters, value, "Chapters"); }
		}

		/// <summary>
		/// Stored as received. Nothing here appends to these prefixes or checks their form, so
		/// building full addresses is left to whoever reads them.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "singleQuestionUrlPrefix")]
		public string SingleQuestionUrlPrefix
		{
			get { return _singleQuestionUrlPrefix; }
			set { Set(ref _singleQuestionUrlPrefix, value, "SingleQuestionUrlPrefix"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "wrongQuestionsUrlPrefix")]
		public string WrongQuestionsUrlPrefix
		{
			get { return _wrongQuestionsUrlPrefix; }
			set { Set(ref _wrongQuestionsUrlPrefix, value, "WrongQuestionsUrlPrefix"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "allQuestionsUrlPrefix")]
		public string AllQuestionsUrlPrefix
		{
			get { return _allQuestionsUrlPrefix; }
			set { Set(ref _allQuestionsUrlPrefix, value, "AllQuestionsUrlPrefix"); }
		}

		private int _userId;
		private LessonJamReportVo _lessonJamReport;
		private JamChapterVo[] _chapters;
		private string _singleQuestionUrlPrefix;
		private string _wrongQuestionsUrlPrefix;
		private string _allQuestionsUrlPrefix;
		#endregion
	}
}
