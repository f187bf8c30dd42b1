/*
 * Groups poll results for one team: an optional team id as field 1 and a repeated list of
 * PollVoteItemProto entries as field 2. The team id follows the usual nullable presence pattern.
 * The list has no presence flag; an empty list simply writes no field-2 entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace Tutor.Foundation.Proto.LargeProto
{
	[Serializable, ProtoContract(Name = @"PollVoteProto")]
	public class PollVoteProto : global::ProtoBuf.IExtensible
	{
		private int? _teamId;
		[ProtoMember(1, IsRequired = false, Name=@"teamId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int TeamId
		{
			get { return _teamId ?? default(int); }
			set { _teamId = value; }
		}
		[XmlIgnore]
		[Browsable(false)]
		public bool TeamIdSpecified
		{
			get { return _teamId != null; }
			set { if (value == (_teamId == null)) _teamId = value ? this.TeamId : (int?)null; }
		}
		private bool ShouldSerializeTeamId() { return TeamIdSpecified; }
		private void ResetTeamId() { TeamIdSpecified = false; }

		/// <summary>
		/// The list starts empty rather than null, so reading a message without any vote items
		/// still leaves VoteItem usable.
		/// </summary>
		private List<PollVoteItemProto> _voteItem = new List<PollVoteItemProto>();
		/// <summary>
		/// A repeated field: each list element is written as its own embedded field-2 message, in
		/// list order.
		/// </summary>
		[ProtoMember(2, Name=@"voteItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<PollVoteItemProto> VoteItem
		{
			get { return _voteItem; }
			set { _voteItem = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
