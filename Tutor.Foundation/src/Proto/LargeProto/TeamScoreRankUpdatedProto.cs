/*
 * Carries one optional 64-bit rank id as field 1. A null backing field marks the id as absent, so
 * it is left off the wire but reads as 0.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace Tutor.Foundation.Proto.LargeProto
{
	[Serializable, ProtoContract(Name = @"TeamScoreRankUpdatedProto")]
	public class TeamScoreRankUpdatedProto : global::ProtoBuf.IExtensible
	{
		private long? _rankId;
		/// <summary>
		/// Any assignment through RankId, even of 0, marks the field present, so a 0 is then
		/// written explicitly.
		/// </summary>
		[ProtoMember(1, IsRequired = false, Name=@"rankId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long RankId
		{
			get { return _rankId ?? default(long); }
			set { _rankId = value; }
		}
		[XmlIgnore]
		[Browsable(false)]
		public bool RankIdSpecified
		{
			get { return _rankId != null; }
			set { if (value == (_rankId == null)) _rankId = value ? this.RankId : (long?)null; }
		}
		private bool ShouldSerializeRankId() { return RankIdSpecified; }
		private void ResetRankId() { RankIdSpecified = false; }

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
