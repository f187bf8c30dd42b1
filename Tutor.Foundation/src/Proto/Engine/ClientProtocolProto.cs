/*
 * Holds two optional integers for protobuf-net, a live category at tag 1 and a version at tag 2.
 * Each is stored as a nullable int so that never set differs from set to 0. The public property
 * reads 0 in both cases, and the matching Specified flag tells them apart. ShouldSerialize returns
 * that flag, so only fields that were set are written.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Tutor.Foundation.Proto.Engine
{
	[Serializable]
	[ProtoContract(Name="ClientProtocolProto")]
	public class ClientProtocolProto : IExtensible
	{
		private int? _liveCategory;

		private int? _version;

		private IExtension extensionObject;

		/// <summary>
		/// TwosComplement writes the int as a plain varint, so a negative category costs ten bytes
		/// on the wire.
		/// </summary>
		[ProtoMember(1, IsRequired=false, Name="liveCategory", DataFormat=DataFormat.TwosComplement)]
		public int LiveCategory
		{
			get
			{
				int? nullable = this._liveCategory;
				if (!nullable.HasValue)
				{
					return 0;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				// Any assignment marks the field as set, including an assignment of 0, so the
				// field is written on the next serialization.
				this._liveCategory = new int?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool LiveCategorySpecified
		{
			get
			{
				return this._liveCategory.HasValue;
			}
			set
			{
				if (value == !this._liveCategory.HasValue)
				{
					ClientProtocolProto clientProtocolProto = this;
					int? nullable = (value ? new int?(this.LiveCategory) : null);
					clientProtocolProto._liveCategory = nullable;
				}
			}
		}

		[ProtoMember(2, IsRequired=false, Name="version", DataFormat=DataFormat.TwosComplement)]
		public int Version
		{
			get
			{
				int? nullable = this._version;
				if (!nullable.HasValue)
				{
					return 0;
				}
				return nullable.GetValueOrDefault();
			}
			set
			{
				this._version = new int?(value);
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool VersionSpecified
		{
			get
			{
				return this._version.HasValue;
			}
			set
			{
				// The branch runs only when the requested state differs from the current one. For
				// example, with Version = 5, setting VersionSpecified = true keeps 5. Setting it
				// to false nulls the field: Version then reads 0 and tag 2 is skipped. Setting it
				// to true again stores an explicit 0.
				if (value == !this._version.HasValue)
				{
					ClientProtocolProto clientProtocolProto = this;
					int? nullable = (value ? new int?(this.Version) : null);
					clientProtocolProto._version = nullable;
				}
			}
		}

		public ClientProtocolProto()
		{
		}

		private bool ShouldSerializeLiveCategory()
		{
			return this.LiveCategorySpecified;
		}

		private bool ShouldSerializeVersion()
		{
			return this.VersionSpecified;
		}

		IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// Nulls the field through the Specified setter, so LiveCategory falls back to 0 and
		/// ShouldSerializeLiveCategory stops writing tag 1.
		/// </summary>
		private void ResetLiveCategory()
		{
			this.LiveCategorySpecified = false;
		}

		private void ResetVersion()
		{
			this.VersionSpecified = false;
		}
	}
}
