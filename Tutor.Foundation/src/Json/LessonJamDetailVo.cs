/*
 * Maps the detail of one in-class quiz as the server sends it, with its timing, status,
 * instructions, participation flags and links, for binding to the interface. Start and end arrive
 * as millisecond epoch numbers and become local DateTime values on read, and writing them back to
 * JSON throws. Entry is not part of the JSON: it is derived from NativeEntry on first use and
 * cached.
 */
using System;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	[JsonObject(MemberSerialization.OptIn)]
	public class LessonJamDetailVo : ObservableObject
	{
		#region property

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
		public int Id
		{
			get { return _id; }
			set { Set(ref _id, value, "Id"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lessonId")]
		public int LessonId
		{
			get { return _lessonId; }
			set { Set(ref _lessonId, value, "LessonId"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
		public string Name
		{
			get { return _name; }
			set { Set(ref _name, value, "Name"); }
		}

		/// <summary>
		/// Read through MillisecondEpochLocalTimeConverter. If the JSON has no startTime, the
		/// property keeps DateTime.MinValue.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
		[JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
		public DateTime StartTime
		{
			get { return _startTime; }
			set { Set(ref _startTime, value, "StartTime"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endTime")]
		[JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
		public DateTime EndTime
		{
			get { return _endTime; }
			set { Set(ref _endTime, value, "EndTime"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
		public JamStatus Status
		{
			get { return _status; }
			set { Set(ref _status, value, "Status"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "instructions")]
		public Instruction[] Instructions
		{
			get { return _instructions; }
			set { Set(ref _instructions, value, "Instructions"); }
		}

		/// <summary>
		/// Kept as raw millisecond counts, not converted like StartTime and EndTime. Any time
		/// window built from them has to be computed by the caller.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "openMsBeforeStart")]
		public long OpenMsBeforeStart
		{
			get { return _openMsBeforeStart; }
			set { Set(ref _openMsBeforeStart, value, "OpenMsBeforeStart"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "closeMsAfterStart")]
		public long CloseMsAfterStart
		{
			get { return _closeMsAfterStart; }
			set { Set(ref _closeMsAfterStart, value, "CloseMsAfterStart"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "title")]
		public string Title
		{
			get { return _title; }
			set { Set(ref _title, value, "Title"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "subtitle")]
		public string SubTitle
		{
			get { return _subTitle; }
			set { Set(ref _subTitle, value, "SubTitle"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "participated")]
		public bool Participated
		{
			get { return _participated; }
			set { Set(ref _participated, value, "Participated"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "submitted")]
		public bool Submitted
		{
			get { return _submitted; }
			set { Set(ref _submitted, value, "Submitted"); }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "url")]
		public string Url
		{
			get { return _url; }
			set { Set(ref _url, value, "Url"); }
		}

		/// <summary>
		/// Raw text from the JSON key entry. Entry reads it only once, on first access, so it must
		/// already hold its final value by then.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "entry")]
		public string NativeEntry
		{
			get { return _nativeEntry; }
			set { Set(ref _nativeEntry, value, "NativeEntry"); }
		}

		/// <summary>
		/// Built from NativeEntry on first read and cached in _entry. Once built, a later change to
		/// NativeEntry does not rebuild it and raises no notification for Entry. If FromNativeUrl
		/// returns null, the ?? tries again on every read.
		/// </summary>
		public ZippedWebViewEntryVo Entry => _entry ?? (_entry = ZippedWebViewEntryVo.FromNativeUrl(NativeEntry));

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "analysisUrl")]
		public string AnalysisUrl
		{
			get { return _analysisUrl; }
			set { Set(ref _analysisUrl, value, "AnalysisUrl"); }
		}

		/// <summary>
		/// These start as empty strings, so Title and SubTitle read as empty rather than null when
		/// the JSON omits them or sends null, because an ignored null leaves the initial value in
		/// place.
		/// </summary>
		private string _title = string.Empty;
		private string _subTitle = string.Empty;

		private string _analysisUrl;
		private string _url;
		private string _nativeEntry;
		private ZippedWebViewEntryVo _entry;
		private bool _submitted;
		private bool _participated;
		private Instruction[] _instructions;
		private long _openMsBeforeStart;
		private long _closeMsAfterStart;
		private JamStatus _status;
		private DateTime _endTime;
		private DateTime _startTime;
		private string _name;
		private int _lessonId;
		private int _id;
		#endregion
	}
}
