/*
 * Holds the state of a single-question quiz as a protobuf-net message with seven optional fields.
 * These are question id, a raw integer state, availability and insertable flags, a 64-bit quiz id,
 * a start time and a nested BizProto. Scalar fields use nullable backing fields with Specified
 * flags, so absent values are skipped on the wire yet read as 0 or false. The integer state is
 * exposed twice more: Status casts it to QuizStatus, and CommonEnglishQuizStatus passes that cast
 * through the mapping in QuizStatusExtensions.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.LargeProto
{
	[ProtoLogging(new string[] { "State" })]
	[Serializable, ProtoContract(Name = @"SingleQuestionQuizStateProto")]
	public class SingleQuestionQuizStateProto : global::ProtoBuf.IExtensible, ISingleQuestionQuizStateProto
	{
		private int? _questionId;
		[ProtoMember(1, IsRequired = false, Name=@"questionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int QuestionId
		{
			get { return _questionId ?? default(int); }
			set { _questionId = value; }
		}
		[XmlIgnore]
		[Browsable(false)]
		public bool QuestionIdSpecified
		{
			get { return _questionId != null; }
			set { if (value == (_questionId == null)) _questionId = value ? this.QuestionId : (int?)null; }
		}
		private bool ShouldSerializeQuestionId() { return QuestionIdSpecified; }
		private void ResetQuestionId() { QuestionIdSpecified = false; }

		// The state is kept as a plain int on the wire; only the computed properties below give it
		// enum meaning.
		private int? _state;
		[ProtoMember(2, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int State
		{
			get { return _state ?? default(int); }
			set { _state = value; }
		}
		[XmlIgnore]
		[Browsable(false)]
		public bool StateSpecified
		{
			get { return _state != null; }
			set { if (value == (_state == null)) _state = value ? this.State : (int?)null; }
		}
		private bool ShouldSerializeState() { return StateSpecified; }
		private void ResetState() { StateSpecified = false; }

		// A cast with no range check: an absent state reads as 0 and is cast as 0. Any unnamed int
		// still ends up as NoQuiz through the default branch of the mapping.
		public QuizStatus Status { get { return (QuizStatus)this.State; } }
		// Computed on every read and never serialized, because it has no ProtoMember attribute.
		public CommonEnglishQuizStatus CommonEnglishQuizStatus { get { return this.Status.ToCommonEnglishQuizStatus(); } }

		private bool? _available;
		[ProtoMember(3, IsRequired = false, Name=@"available", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool Available
		{
			// An absent flag reads as false, the same as an explicit false. Check
			// AvailableSpecified to tell them apart.
			get { return _available ?? default(bool); }
			set { _available = value; }
		}
		[XmlIgnore]
		[Browsable(false)]
		public bool AvailableSpecified
		{
			get { return _available != null; }
			set { if (value == (_available == null)) _available = value ? this.Available : (bool?)null; }
		}
		private bool ShouldSerializeAvailable() { return AvailableSpecified; }
		private void ResetAvailable() { AvailableSpecified = false; }

		private long? _quizId;
		// Field numbers are per message, so quiz id is tag 4 here but tag 2 in the sibling
		// messages. Renumbering would break reading of existing data.
		[ProtoMember(4, IsRequired = false, Name=@"quizId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long QuizId
		{
			get { return _quizId ?? default(long); }
			set { _quizId = value; }
		}
		[XmlIgnore]
		[Browsable(false)]
		public bool QuizIdSpecified
		{
			get { return _quizId != null; }
			set { if (value == (_quizId == null)) _quizId = value ? this.QuizId : (long?)null; }
		}
		private bool ShouldSerializeQuizId() { return QuizIdSpecified; }
		private void ResetQuizId() { QuizIdSpecified = false; }

		private bool? _insertable;
		[ProtoMember(5, IsRequired = false, Name=@"insertable", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool Insertable
		{
			get { return _insertable ?? default(bool); }
			set { _insertable = value; }
		}
		[XmlIgnore]
		[Browsable(false)]
		public bool InsertableSpecified
		{
			get { return _insertable != null; }
			set { if (value == (_insertable == null)) _insertable = value ? this.Insertable : (bool?)null; }
		}
		private bool ShouldSerializeInsertable() { return InsertableSpecified; }
		private void ResetInsertable() { InsertableSpecified = false; }

		private long? _startTime;
		[ProtoMember(6, IsRequired = false, Name=@"startTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long StartTime
		{
			// An absent start time reads as 0.
			get { return _startTime ?? default(long); }
			set { _startTime = value; }
		}
		[XmlIgnore]
		[Browsable(false)]
		public bool StartTimeSpecified
		{
			get { return _startTime != null; }
			set { if (value == (_startTime == null)) _startTime = value ? this.StartTime : (long?)null; }
		}
		private bool ShouldSerializeStartTime() { return StartTimeSpecified; }
		private void ResetStartTime() { StartTimeSpecified = false; }

		// This message-typed field has no Specified pair; its presence is simply whether Biz is
		// null. DefaultValue(null) lets a null Biz be treated as the default and left unwritten.
		private BizProto _biz = default(BizProto);
		[ProtoMember(7, IsRequired = false, Name=@"biz", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public BizProto Biz
		{
			get { return _biz; }
			set { _biz = value; }
		}
		// A read-only alias of StartTime, so it shares the rule that an absent start time reads as
		// 0.
		public long QuizStartTime { get { return this.StartTime; } }
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
