/*
 * Defines a protobuf-net message with two optional values: a question id as field 1 and a 64-bit
 * quiz id as field 2. Each value is stored in a nullable field, where null means absent. An absent
 * value is left off the wire, but the public property still reads it as 0. Callers must check the
 * matching Specified flag to tell an absent id from a real 0.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace Tutor.Foundation.Proto.LargeProto
{
	[Serializable, ProtoContract(Name = @"CloseSingleQuestionQuizRankProto")]
	public class CloseSingleQuestionQuizRankProto : global::ProtoBuf.IExtensible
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
			// Changes state only when presence actually flips. For example, setting true while
			// _questionId is null compares true == true and stores QuestionId, which is 0. Setting
			// false clears the field to null, and setting true on a present id keeps its value.
			set { if (value == (_questionId == null)) _questionId = value ? this.QuestionId : (int?)null; }
		}
		private bool ShouldSerializeQuestionId() { return QuestionIdSpecified; }
		private void ResetQuestionId() { QuestionIdSpecified = false; }

		private long? _quizId;
		[ProtoMember(2, IsRequired = false, Name=@"quizId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
