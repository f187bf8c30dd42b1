/*
 * A protobuf-net message holding a two-dimensional point as two required floats at tags 1 and 2.
 * Both are encoded as fixed four-byte values and, being required, are written even when zero.
 * Unknown tags are kept by the extension object.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace Tutor.Foundation.Proto.TutorProto
{
	[Serializable, ProtoContract(Name=@"PointProto")]
	public class PointProto : IExtensible
	{
		public PointProto() {}
		
		private float _x;
		[ProtoMember(1, IsRequired = true, Name=@"x", DataFormat = DataFormat.FixedSize)]
		public float X
		{
			get { return _x; }
			set { _x = value; }
		}
		private float _y;
		[ProtoMember(2, IsRequired = true, Name=@"y", DataFormat = DataFormat.FixedSize)]
		public float Y
		{
			get { return _y; }
			set { _y = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
    
}
