/*
 * A protobuf-net message that bundles a room's state: an optional RoomInfoProto at tag 1, an
 * optional keynote sub-message at tag 2 and a repeated list of stroke entries at tag 3.
 * Sub-message fields stay null when absent. The stroke list starts empty, so it can be appended to
 * or iterated without a null check, and protobuf-net adds decoded entries to it.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Foundation.Proto.LectureProto
{
	[Serializable, ProtoContract(Name=@"RoomSnapshotProto")]
	public class RoomSnapshotProto : IExtensible
	{
		public RoomSnapshotProto() {}
		
		private RoomInfoProto _roomInfo;
		[ProtoMember(1, IsRequired = false, Name=@"room_info", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
		public RoomInfoProto RoomInfo
		{
			get { return _roomInfo; }
			set { _roomInfo = value; }
		}
		private KeynoteInfoProto _keynoteInfo;
		[ProtoMember(2, IsRequired = false, Name=@"keynote_info", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
		public KeynoteInfoProto KeynoteInfo
		{
			get { return _keynoteInfo; }
			set { _keynoteInfo = value; }
		}
		private List<StrokeInfoProto> _strokeInfo = new List<StrokeInfoProto>();
		[ProtoMember(3, Name=@"stroke_info", DataFormat = DataFormat.Default)]
        public List<StrokeInfoProto> StrokeInfo
		{
			get { return _strokeInfo; }
			set { _strokeInfo = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
    
}
