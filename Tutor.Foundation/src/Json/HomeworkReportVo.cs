/*
 * Maps a homework report response into bindable objects. The root holds the homework's status and
 * links, an exercise report with one graded entry per question, the student's own rank, a list of
 * top ranks, and episode and mentor text. Each class reads only members marked with JsonProperty,
 * and a null in the JSON leaves a member at its default instead of overwriting it. Every setter
 * goes through Set, which raises PropertyChanged for the named property only when the value
 * actually changes. Answer entries and ranks add read-only display values computed from their
 * mapped fields.
 */
using System;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	/// <summary>
	/// Root of the report. Any of its parts stays null when the server omits it, so readers must
	/// check Homework, ExerciseReport and MyRank before drilling into them.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class HomeworkReportVo : ObservableObject
	{
		#region property

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "homework")]
		public Homework Homework
		{
			get { return _homework; }
			set { Set(ref _homework, value, "Homework"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "exerciseReport")]
		public HomeworkExerciseReport ExerciseReport
		{
			get { return _exerciseReport; }
			set { Set(ref _exerciseReport, value, "ExerciseReport"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "myRank")]
		public HomeworkRank MyRank
		{
			get { return _myRank; }
			set { Set(ref _myRank, value, "MyRank"); }
		}

		/// <summary>
		/// The array keeps the order the server sent. Nothing here sorts it or relates it to
		/// MyRank.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "topRanks")]
		public HomeworkRank[] TopRanks
		{
			get { return _topRanks; }
			set { Set(ref _topRanks, value, "TopRanks"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeName")]
		public string EpisodeName
		{
			get { return _episodeName; }
			set { Set(ref _episodeName, value, "EpisodeName"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "mentorNickname")]
		public string MentorNickname
		{
			get { return _mentorNickname; }
			set { Set(ref _mentorNickname, value, "MentorNickname"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "mentorType")]
		public string MentorType
		{
			get { return _mentorType; }
			set { Set(ref _mentorType, value, "MentorType"); }
		}

		private Homework _homework;
		private HomeworkExerciseReport _exerciseReport;
		private HomeworkRank _myRank;
		private HomeworkRank[] _topRanks;
		private string _episodeName;
		private string _mentorNickname;
		private string _mentorType;

		#endregion
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class Homework : ObservableObject
	{
		#region property

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "homeworkId")]
		public int HomeworkId
		{
			get { return _homeworkId; }
			set { Set(ref _homeworkId, value, "HomeworkId"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
		public HomeworkStatus Status
		{
			get { return _status; }
			set { Set(ref _status, value, "Status"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "exerciseUrl")]
		public string ExerciseUrl
		{
			get { return _exerciseUrl; }
			set { Set(ref _exerciseUrl, value, "ExerciseUrl"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "analysisUrl")]
		public string AnalysisUrl
		{
			get { return _analysisUrl; }
			set { Set(ref _analysisUrl, value, "AnalysisUrl"); }
		}

		private int _homeworkId;
		private HomeworkStatus _status;
		private string _exerciseUrl;
		private string _analysisUrl;

		#endregion
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class HomeworkExerciseReport : ObservableObject
	{
		#region property

		/// <summary>
		/// Kept as the raw integer from the server; no unit conversion is applied.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "elapsedTime")]
		public int ElapsedTime
		{
			get { return _elapsedTime; }
			set { Set(ref _elapsedTime, value, "ElapsedTime"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answers")]
		public HomeworkAnswerReport[] Answers
		{
			get { return _answers; }
			set { Set(ref _answers, value, "Answers"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "difficulty")]
		public float Difficulty
		{
			get { return _difficulty; }
			set { Set(ref _difficulty, value, "Difficulty"); }
		}

		/// <summary>
		/// Kept as the float sent; no scaling to or from a percentage is done here.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctRatio")]
		public float CorrectRatio
		{
			get { return _correctRatio; }
			set { Set(ref _correctRatio, value, "CorrectRatio"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "withSubjectiveQuestion")]
		public bool WithSubjectiveQuestion
		{
			get { return _withSubjectiveQuestion; }
			set { Set(ref _withSubjectiveQuestion, value, "WithSubjectiveQuestion"); }
		}

		private int _elapsedTime;
		private HomeworkAnswerReport[] _answers;
		private float _difficulty;
		private float _correctRatio;
		private bool _withSubjectiveQuestion;
		#endregion
	}

	/// <summary>
	/// One question's outcome. The members below the fields are computed on every read from
	/// QuestionIndex or Status and are not serialized. They raise no change notification of their
	/// own, so a binding to them refreshes only when the view reads them again.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class HomeworkAnswerReport : ObservableObject
	{
		#region property

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
		public int QuestionId
		{
			get { return _questionId; }
			set { Set(ref _questionId, value, "QuestionId"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionIndex")]
		public int QuestionIndex
		{
			get { return _questionIndex; }
			set { Set(ref _questionIndex, value, "QuestionIndex"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
		public HomeworkAnswerReportStatus Status
		{
			get { return _status; }
			set { Set(ref _status, value, "Status"); }
		}

		private int _questionId;
		private int _questionIndex;
		private HomeworkAnswerReportStatus _status;

		/// <summary>
		/// QuestionIndex is zero-based, so index 0 shows as 1 and index 9 as 10.
		/// </summary>
		public int DisplayOrdinal
		{
			get { return QuestionIndex + 1; }
		}

		/// <summary>
		/// True for every status except Unanswered, so an answer that is still Ungraded counts as
		/// answered.
		/// </summary>
		public bool IsAnswered
		{
			get { return Status != HomeworkAnswerReportStatus.Unanswered; }
		}

		/// <summary>
		/// True for every status except Ungraded, so an Unanswered entry counts as graded.
		/// </summary>
		public bool IsGraded
		{
			get { return Status != HomeworkAnswerReportStatus.Ungraded; }
		}

		/// <summary>
		/// Each question is worth one point: Correct gives 1 and any other status gives 0. Summing
		/// CurrentPoint and TotalPoint over Answers therefore gives a result such as 7 out of 10.
		/// </summary>
		public int CurrentPoint => Status == HomeworkAnswerReportStatus.Correct ? 1 : 0;

		public int TotalPoint => 1;
		#endregion
	}

	/// <summary>
	/// Holds the rank fields shared by all ranks, avatar and nickname. DisplayContent and
	/// DisplayRank throw NotSupportedException here, so only a subclass that overrides both can be
	/// shown in a rank list.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class RankBase : ObservableObject
	{
		#region property

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "avatarId")]
		public string AvatarId
		{
			get { return _avatarId; }
			set { Set(ref _avatarId, value, "AvatarId"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname")]
		public string Nickname
		{
			get { return _nickname; }
			set { Set(ref _nickname, value, "Nickname"); }
		}

		public virtual string DisplayContent => throw new NotSupportedException();

		public virtual int DisplayRank => throw new NotSupportedException();

		private string _avatarId;
		private string _nickname;
		#endregion
	}

	public class HomeworkRank : RankBase
	{
		#region property

		/// <summary>
		/// The JSON carries a millisecond epoch number, which the converter turns into local time
		/// on read. Writing this property back to JSON throws.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "submittedTime")]
		[JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
		public DateTime SubmittedTime
		{
			get { return _submittedTime; }
			set { Set(ref _submittedTime, value, "SubmittedTime"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rank")]
		public int Rank
		{
			get { return _rank; }
			set { Set(ref _rank, value, "Rank"); }
		}

		/// <summary>
		/// Formats the time with the Chinese culture as month, day and 24-hour clock, so 5 March at
		/// 14:07 becomes 03月05日 14:07. A new CultureInfo is built on each read.
		/// </summary>
		public override string DisplayContent
		{
			get { return SubmittedTime.ToString("MM月dd日 HH:mm", new System.Globalization.CultureInfo("zh-cn")); }
		}

		public override int DisplayRank => Rank;

		private DateTime _submittedTime;
		private int _rank;
		#endregion
	}
}
