#pragma warning disable CS1591, CS0612, NIPRE0004

namespace Tutor.Foundation.Proto.TutorProto
{
	/// <summary>
	/// Three repeated int32 fields with tags 1 to 3; the binary format carries only these tag
	/// numbers, so changing a tag breaks any peer using the old contract, while renaming a property
	/// does not. TwosComplement encodes each value as a plain varint, so a negative id takes ten
	/// bytes on the wire.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MembershipProto")]
	public class MembershipProto : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Stays null until protobuf-net calls GetExtensionObject with createIfMissing set to true,
		/// which happens when a received message holds tags this class does not declare; those
		/// fields are then kept and written back out when the object is re-serialized.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;

		/// <summary>
		/// Starts as an empty, non-null list so the deserializer can add decoded items straight
		/// into it; an empty list writes nothing, so on the receiving side it cannot be told apart
		/// from a field that was never sent. No IsPacked is set, so each element goes out with its
		/// own tag.
		/// </summary>
		private global::System.Collections.Generic.List<int> _enteredUser = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name=@"entered_user", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> EnteredUser
		{
			get { return _enteredUser; }
			set { _enteredUser = value; }
		}

		/// <summary>
		/// Same shape as EnteredUser under tag 2; a receiver gets the ids in the order they were
		/// added to the list.
		/// </summary>
		private global::System.Collections.Generic.List<int> _quittedUser = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(2, Name=@"quitted_user", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> QuittedUser
		{
			get { return _quittedUser; }
			set { _quittedUser = value; }
		}

		/// <summary>
		/// Tag 3, handled like the other two lists; duplicate ids are kept as they are, since
		/// nothing here filters them.
		/// </summary>
		private global::System.Collections.Generic.List<int> _enteredApp = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(3, Name=@"entered_app", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> EnteredApp
		{
			get { return _enteredApp; }
			set { _enteredApp = value; }
		}

		/// <summary>
		/// Explicit interface implementation, so it is reachable only through an IExtensible
		/// reference; with createIfMissing false it can return null when no unknown fields were
		/// ever stored.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// Every field here is optional, so a sender can put only the changed parts of the room state
	/// on the wire and leave the rest absent.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoomInfoProto")]
	public class RoomInfoProto : global::ProtoBuf.IExtensible
	{
		public RoomInfoProto() {}

		/// <summary>
		/// Null means the field is absent; the Teacher getter then returns 0, so reading Teacher
		/// alone cannot tell a missing teacher from id 0, and callers must check TeacherSpecified
		/// first.
		/// </summary>
		private int? _teacher;
		/// <summary>
		/// Any assignment to Teacher, including 0, makes the backing field non-null, so the value
		/// is then written out.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"teacher", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Teacher
		{
			get { return _teacher ?? default(int); }
			set { _teacher = value; }
		}
		/// <summary>
		/// XmlIgnore and Browsable(false) keep this flag out of XML serialization and property
		/// grids; it serves only as a presence switch.
		/// </summary>
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool TeacherSpecified
		{
			get { return _teacher != null; }
			// The test value == (_teacher == null) holds only when the requested state differs
			// from the current one. Example: absent and set to true gives _teacher = Teacher,
			// which is 0, so the field becomes present with 0; present with 7 and set to false
			// gives null; present with 7 and set to true changes nothing and keeps 7.
			set { if (value == (_teacher == null)) _teacher = value ? this.Teacher : (int?)null; }
		}
		/// <summary>
		/// protobuf-net finds ShouldSerialize&lt;Name&gt; and Reset&lt;Name&gt; by naming
		/// convention through reflection, so they work while private; renaming the property without
		/// renaming these loses the absent-field handling.
		/// </summary>
		private bool ShouldSerializeTeacher() => TeacherSpecified;
		private void ResetTeacher() => TeacherSpecified = false;

		/// <summary>
		/// Same optional pattern as Teacher under tag 2; the getter again returns 0 when the field
		/// is absent.
		/// </summary>
		private int? _student;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"student", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Student
		{
			get { return _student ?? default(int); }
			set { _student = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool StudentSpecified
		{
			get { return _student != null; }
			set { if (value == (_student == null)) _student = value ? this.Student : (int?)null; }
		}
		private bool ShouldSerializeStudent() => StudentSpecified;
		private void ResetStudent() => StudentSpecified = false;

		/// <summary>
		/// Optional bool: absent reads as false, so StudentVideoSendingSpecified is the only way to
		/// tell an explicit false from a missing value.
		/// </summary>
		private bool? _studentVideoSending;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"student_video_sending", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool StudentVideoSending
		{
			get { return _studentVideoSending ?? default(bool); }
			set { _studentVideoSending = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool StudentVideoSendingSpecified
		{
			get { return _studentVideoSending != null; }
			set { if (value == (_studentVideoSending == null)) _studentVideoSending = value ? this.StudentVideoSending : (bool?)null; }
		}
		private bool ShouldSerializeStudentVideoSending() => StudentVideoSendingSpecified;
		private void ResetStudentVideoSending() => StudentVideoSendingSpecified = false;

		/// <summary>
		/// A 64-bit varint; the getter returns 0 while the field is absent, and a caller that
		/// treats 0 as a real time must check StartTimeSpecified.
		/// </summary>
		private long? _startTime;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long StartTime
		{
			get { return _startTime ?? default(long); }
			set { _startTime = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool StartTimeSpecified
		{
			get { return _startTime != null; }
			set { if (value == (_startTime == null)) _startTime = value ? this.StartTime : (long?)null; }
		}
		private bool ShouldSerializeStartTime() => StartTimeSpecified;
		private void ResetStartTime() => StartTimeSpecified = false;

		/// <summary>
		/// A nested message is a reference type, so null itself marks absence and no Specified pair
		/// is needed; DefaultValue(null) tells serializers that null is the value to skip.
		/// </summary>
		private KeynoteInfoProto _keynoteInfo;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"keynote_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public KeynoteInfoProto KeynoteInfo
		{
			get { return _keynoteInfo; }
			set { _keynoteInfo = value; }
		}

		/// <summary>
		/// Optional int under tag 6; absent reads as 0, so if 0 is also a meaningful status,
		/// ExerciseStatusSpecified is needed to tell the two apart.
		/// </summary>
		private int? _exerciseStatus;
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"exercise_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ExerciseStatus
		{
			get { return _exerciseStatus ?? default(int); }
			set { _exerciseStatus = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool ExerciseStatusSpecified
		{
			get { return _exerciseStatus != null; }
			set { if (value == (_exerciseStatus == null)) _exerciseStatus = value ? this.ExerciseStatus : (int?)null; }
		}
		private bool ShouldSerializeExerciseStatus() => ExerciseStatusSpecified;
		private void ResetExerciseStatus() => ExerciseStatusSpecified = false;

		/// <summary>
		/// Optional bool, tag 7; absent reads as false.
		/// </summary>
		private bool? _teacherCameraAvailable;
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"teacher_camera_available", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool TeacherCameraAvailable
		{
			get { return _teacherCameraAvailable ?? default(bool); }
			set { _teacherCameraAvailable = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool TeacherCameraAvailableSpecified
		{
			get { return _teacherCameraAvailable != null; }
			set { if (value == (_teacherCameraAvailable == null)) _teacherCameraAvailable = value ? this.TeacherCameraAvailable : (bool?)null; }
		}
		private bool ShouldSerializeTeacherCameraAvailable() => TeacherCameraAvailableSpecified;
		private void ResetTeacherCameraAvailable() => TeacherCameraAvailableSpecified = false;

		/// <summary>
		/// Optional bool, tag 8; a sender that leaves it absent gives the receiver a default of
		/// false unless the receiver checks TeacherVideoSendingSpecified.
		/// </summary>
		private bool? _teacherVideoSending;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"teacher_video_sending", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool TeacherVideoSending
		{
			get { return _teacherVideoSending ?? default(bool); }
			set { _teacherVideoSending = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool TeacherVideoSendingSpecified
		{
			get { return _teacherVideoSending != null; }
			set { if (value == (_teacherVideoSending == null)) _teacherVideoSending = value ? this.TeacherVideoSending : (bool?)null; }
		}
		private bool ShouldSerializeTeacherVideoSending() => TeacherVideoSendingSpecified;
		private void ResetTeacherVideoSending() => TeacherVideoSendingSpecified = false;

		/// <summary>
		/// The property is itself called Reset, so by the Reset&lt;Name&gt; convention its clearing
		/// method has to be ResetReset; that method clears this field only, not the other members.
		/// </summary>
		private bool? _reset;
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"reset", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool Reset
		{
			get { return _reset ?? default(bool); }
			set { _reset = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool ResetSpecified
		{
			get { return _reset != null; }
			// Same state-change test as the other Specified setters: true on an absent field
			// stores false, false on a present field sets it back to null.
			set { if (value == (_reset == null)) _reset = value ? this.Reset : (bool?)null; }
		}
		private bool ShouldSerializeReset() => ResetSpecified;
		private void ResetReset() => ResetSpecified = false;

		/// <summary>
		/// Holds unknown fields for RoomInfoProto alone; each class keeps its own extension store.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// Both fields are required, so they are written even when 0, and there is no Specified flag to
	/// mark them as missing.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PageToResultProto")]
	public class PageToResultProto : global::ProtoBuf.IExtensible
	{
		private int _result;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Result
		{
			get { return _result; }
			set { _result = value; }
		}
		private int _pageId;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"page_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PageId
		{
			get { return _pageId; }
			set { _pageId = value; }
		}
	/// <summary>
	/// Filled lazily by protobuf-net when unknown tags arrive, as in the other classes.
	/// </summary>
	private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// The wire names here are camelCase while other messages use snake_case; Name only matters for
	/// schema or text forms, since binary encoding uses the tag numbers 1 to 3.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RealTimeStrokeHeaderProto")]
	public class RealTimeStrokeHeaderProto : global::ProtoBuf.IExtensible
	{
		private int _currentPageId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"currentPageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int CurrentPageId
		{
			get { return _currentPageId; }
			set { _currentPageId = value; }
		}
		private int _userId;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int UserId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		/// <summary>
		/// Stored as a plain int32 varint; nothing in this class checks or limits the range of the
		/// value.
		/// </summary>
		private int _penColor;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"penColor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PenColor
		{
			get { return _penColor; }
			set { _penColor = value; }
		}
	private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// Repeated nested messages: each PointProto becomes its own length-delimited entry under tag
	/// 1, and decoding appends them in wire order, so stroke point order is kept.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RealTimeStrokeProto")]
	public class RealTimeStrokeProto : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension extensionObject;

		/// <summary>
		/// Created non-null so decoding can append to it; a stroke with no points sends no tag-1
		/// entries at all.
		/// </summary>
		private global::System.Collections.Generic.List<global::Tutor.Foundation.Proto.CommonProto.PointProto> _point = new global::System.Collections.Generic.List<global::Tutor.Foundation.Proto.CommonProto.PointProto>();
		[global::ProtoBuf.ProtoMember(1, Name=@"point", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::Tutor.Foundation.Proto.CommonProto.PointProto> Point
		{
			get { return _point; }
			set { _point = value; }
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// RequestId and Result are required and always written; PageId is optional and reads as 0 when
	/// absent.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InsertPageResultProto")]
	public class InsertPageResultProto : global::ProtoBuf.IExtensible
	{
		private int _requestId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"request_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int RequestId
		{
			get { return _requestId; }
			set { _requestId = value; }
		}
		private int _result;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Result
		{
			get { return _result; }
			set { _result = value; }
		}

		/// <summary>
		/// Example: a reply built with RequestId 5 and Result set but PageId never assigned leaves
		/// PageIdSpecified false, sends only tags 1 and 2, and the receiver reads PageId as 0.
		/// </summary>
		private int? _pageId;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"page_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PageId
		{
			get { return _pageId ?? default(int); }
			set { _pageId = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool PageIdSpecified
		{
			get { return _pageId != null; }
			set { if (value == (_pageId == null)) _pageId = value ? this.PageId : (int?)null; }
		}
		private bool ShouldSerializePageId() => PageIdSpecified;
		private void ResetPageId() => PageIdSpecified = false;

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// QuestionId and Answer are required and ElapsedTime is optional; the Answer string is
	/// length-prefixed on the wire.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendAnswerProto")]
	public class SendAnswerProto : global::ProtoBuf.IExtensible
	{
		private int _questionId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"question_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int QuestionId
		{
			get { return _questionId; }
			set { _questionId = value; }
		}
		private string _answer;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"answer", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Answer
		{
			get { return _answer; }
			set { _answer = value; }
		}

		/// <summary>
		/// Optional int under tag 3; absent reads as 0, so a time of 0 and a missing time match
		/// unless ElapsedTimeSpecified is checked.
		/// </summary>
		private int? _elapsedTime;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"elapsed_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ElapsedTime
		{
			get { return _elapsedTime ?? default(int); }
			set { _elapsedTime = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool ElapsedTimeSpecified
		{
			get { return _elapsedTime != null; }
			set { if (value == (_elapsedTime == null)) _elapsedTime = value ? this.ElapsedTime : (int?)null; }
		}
		private bool ShouldSerializeElapsedTime() => ElapsedTimeSpecified;
		private void ResetElapsedTime() => ElapsedTimeSpecified = false;

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// StartSendProto and StopSendProto share the same two required tags, media_type as 1 and
	/// user_id as 2, so their bytes look the same; which one a payload is has to be known by
	/// whatever carries it.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StartSendProto")]
	public class StartSendProto : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// An int on the wire, with no enum type here to limit which values are accepted.
		/// </summary>
		private int _mediaType;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"media_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int MediaType
		{
			get { return _mediaType; }
			set { _mediaType = value; }
		}
		private int _userId;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int UserId
		{
			get { return _userId; }
			set { _userId = value; }
		}
	private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// Same layout as StartSendProto; only the contract name differs.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StopSendProto")]
	public class StopSendProto : global::ProtoBuf.IExtensible
	{
		private int _mediaType;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"media_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int MediaType
		{
			get { return _mediaType; }
			set { _mediaType = value; }
		}
		private int _userId;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int UserId
		{
			get { return _userId; }
			set { _userId = value; }
		}
	private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// Adds a third required tag, target_user_id, on top of the media_type and user_id pair used by
	/// the send messages.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StartReceiveProto")]
	public class StartReceiveProto : global::ProtoBuf.IExtensible
	{
		private int _mediaType;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"media_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int MediaType
		{
			get { return _mediaType; }
			set { _mediaType = value; }
		}
		private int _userId;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int UserId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		/// <summary>
		/// Required, so it is written even when 0.
		/// </summary>
		private int _targetUserId;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"target_user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int TargetUserId
		{
			get { return _targetUserId; }
			set { _targetUserId = value; }
		}
	private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// Same three tags as StartReceiveProto, so a payload of one decodes cleanly as the other.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StopReceiveProto")]
	public class StopReceiveProto : global::ProtoBuf.IExtensible
	{
		private int _mediaType;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"media_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int MediaType
		{
			get { return _mediaType; }
			set { _mediaType = value; }
		}
		private int _userId;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int UserId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		private int _targetUserId;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"target_user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int TargetUserId
		{
			get { return _targetUserId; }
			set { _targetUserId = value; }
		}
	private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// Here the tag numbers run opposite to declaration order, with user_id as 1 and
	/// media_device_type as 2; protobuf-net matches members by tag, not by their place in the
	/// class, so the tags are what must agree with the peer.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"OpenDeviceProto")]
	public class OpenDeviceProto : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Tag 2, even though it is declared first in this class.
		/// </summary>
		private int _mediaDeviceType;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"media_device_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int MediaDeviceType
		{
			get { return _mediaDeviceType; }
			set { _mediaDeviceType = value; }
		}
		private int _userId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int UserId
		{
			get { return _userId; }
			set { _userId = value; }
		}
	private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// Same tag layout as OpenDeviceProto, with user_id as 1 and media_device_type as 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CloseDeviceProto")]
	public class CloseDeviceProto : global::ProtoBuf.IExtensible
	{
		private int _mediaDeviceType;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"media_device_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int MediaDeviceType
		{
			get { return _mediaDeviceType; }
			set { _mediaDeviceType = value; }
		}
		private int _userId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int UserId
		{
			get { return _userId; }
			set { _userId = value; }
		}
	private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// The image id is a string under tag 1, not an int like the other ids in this file; user_id is
	/// tag 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendImageProto")]
	public class SendImageProto : global::ProtoBuf.IExtensible
	{
		private string _imageId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"image_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string ImageId
		{
			get { return _imageId; }
			set { _imageId = value; }
		}
		private int _userId;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int UserId
		{
			get { return _userId; }
			set { _userId = value; }
		}
	private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// The point is a required nested message written as a length-delimited entry under tag 2;
	/// user_id is tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MouseMoveProto")]
	public class MouseMoveProto : global::ProtoBuf.IExtensible
	{
		private int _userId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int UserId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		/// <summary>
		/// Reference-typed with no initializer, so it stays null until it is assigned or decoded.
		/// </summary>
		private global::Tutor.Foundation.Proto.CommonProto.PointProto _point;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"point", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::Tutor.Foundation.Proto.CommonProto.PointProto Point
		{
			get { return _point; }
			set { _point = value; }
		}
	private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// Has no fields, so an instance encodes to zero bytes unless extension data was kept from a
	/// received copy; the message type alone is what tells the receiver anything.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PauseProto")]
	public class PauseProto : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	/// <summary>
	/// Result is required; PauseTime is optional, so a reply can report its result without a time.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PauseResultProto")]
	public class PauseResultProto : global::ProtoBuf.IExtensible
	{
		private int _result;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Result
		{
			get { return _result; }
			set { _result = value; }
		}

		/// <summary>
		/// 64-bit varint under tag 2; it reads 0 when absent, so PauseTimeSpecified is needed to
		/// tell an unset time apart from a stored 0.
		/// </summary>
		private long? _pauseTime;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"pause_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PauseTime
		{
			get { return _pauseTime ?? default(long); }
			set { _pauseTime = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool PauseTimeSpecified
		{
			get { return _pauseTime != null; }
			set { if (value == (_pauseTime == null)) _pauseTime = value ? this.PauseTime : (long?)null; }
		}
		private bool ShouldSerializePauseTime() => PauseTimeSpecified;
		private void ResetPauseTime() => PauseTimeSpecified = false;

		/// <summary>
		/// Filled only when a received PauseResultProto carries tags beyond 1 and 2.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

}

#pragma warning restore CS1591, CS0612, NIPRE0004
