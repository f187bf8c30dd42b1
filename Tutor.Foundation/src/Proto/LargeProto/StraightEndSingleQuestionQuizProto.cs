/*
 * Carries just one optional 64-bit quiz id as field 1, with a nullable backing field that marks
 * absence. An absent id is not written and reads as 0.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace Tutor.Foundation.Proto.LargeProto
{
	[Serializable, ProtoContract(Name = @"StraightEndSingleQuestionQuizProto")]
	public class StraightEndSingleQuestionQuizProto : global::ProtoBuf.IExtensible
	{
		private long? _quizId;
		[ProtoMember(1, IsRequired = false, Name=@"quizId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
			// Setting true on an absent id stores 0, false clears it, and a request matching the
			// current presence changes nothing.
			set { if (value == (_quizId == null)) _quizId = value ? this.QuizId : (long?)null; }
		}
		private bool ShouldSerializeQuizId() { return QuizIdSpecified; }
		private void ResetQuizId() { QuizIdSpecified = false; }

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
