/*
 * Describes one poll option as a message: a text choice as field 1 and an integer count as field
 * 2, both optional. Absence is tracked by null backing fields, as in the other messages. An absent
 * choice reads as the empty default, and an absent count reads as 0.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace Tutor.Foundation.Proto.LargeProto
{
	[Serializable, ProtoContract(Name = @"PollVoteItemProto")]
	public class PollVoteItemProto : global::ProtoBuf.IExtensible
	{
		private string _choice;
		[ProtoMember(1, IsRequired = false, Name=@"choice", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Choice
		{
			// Callers cannot use Choice alone to tell an absent choice from an empty one; only
			// ChoiceSpecified separates the two.
			get { return _choice ?? ""; }
			set { _choice = value; }
		}
		[XmlIgnore]
		[Browsable(false)]
		public bool ChoiceSpecified
		{
			get { return _choice != null; }
			// Setting true on an absent choice stores the getter's empty default, so an empty
			// string is then written. Setting false clears it back to null.
			set { if (value == (_choice == null)) _choice = value ? this.Choice : null; }
		}
		private bool ShouldSerializeChoice() { return ChoiceSpecified; }
		private void ResetChoice() { ChoiceSpecified = false; }

		private int? _count;
		[ProtoMember(2, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Count
		{
			get { return _count ?? default(int); }
			set { _count = value; }
		}
		[XmlIgnore]
		[Browsable(false)]
		public bool CountSpecified
		{
			get { return _count != null; }
			// Setting CountSpecified to true stores 0 when the count was absent. That explicit 0
			// is then serialized, unlike an absent count.
			set { if (value == (_count == null)) _count = value ? this.Count : (int?)null; }
		}
		private bool ShouldSerializeCount() { return CountSpecified; }
		private void ResetCount() { CountSpecified = false; }

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
