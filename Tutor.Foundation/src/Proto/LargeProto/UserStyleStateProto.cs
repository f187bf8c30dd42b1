/*
 * Holds a single optional integer style type as field 1. A null backing field means absent, so the
 * value is skipped when writing and StyleType reads 0.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace Tutor.Foundation.Proto.LargeProto
{
	[Serializable, ProtoContract(Name = @"UserStyleStateProto")]
	public class UserStyleStateProto : global::ProtoBuf.IExtensible
	{
		private int? _styleType;
		[ProtoMember(1, IsRequired = false, Name=@"styleType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int StyleType
		{
			// Unset and an explicit 0 both read as 0; StyleTypeSpecified is the only way to tell
			// them apart.
			get { return _styleType ?? default(int); }
			set { _styleType = value; }
		}
		[XmlIgnore]
		[Browsable(false)]
		public bool StyleTypeSpecified
		{
			get { return _styleType != null; }
			set { if (value == (_styleType == null)) _styleType = value ? this.StyleType : (int?)null; }
		}
		private bool ShouldSerializeStyleType() { return StyleTypeSpecified; }
		private void ResetStyleType() { StyleTypeSpecified = false; }

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
