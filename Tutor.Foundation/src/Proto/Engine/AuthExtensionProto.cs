/*
 * Carries an optional nested client protocol message (tag 1) and a repeated list of widget feature
 * protocol entries (tag 2) as a protobuf-net message. Fields this type does not declare are kept
 * in the extension object so they survive a read and a later write.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Tutor.Foundation.Proto.Engine
{
	[Serializable]
	[ProtoContract(Name="AuthExtensionProto")]
	public class AuthExtensionProto : IExtensible
	{
		private ClientProtocolProto _clientProtocol;

		/// <summary>
		/// Starts as an empty list, so callers can Add without a null check and a fresh instance
		/// writes no tag 2 entries. The setter can still replace it with null.
		/// </summary>
		private List<WidgetFeatureProtocolProto> _widgetProtocol = new List<WidgetFeatureProtocolProto>();

		private IExtension extensionObject;

		[DefaultValue(null)]
		[ProtoMember(1, IsRequired=false, Name="clientProtocol", DataFormat=DataFormat.Default)]
		public ClientProtocolProto ClientProtocol
		{
			get
			{
				return this._clientProtocol;
			}
			set
			{
				this._clientProtocol = value;
			}
		}

		[ProtoMember(2, Name="widgetProtocol", DataFormat=DataFormat.Default)]
		public List<WidgetFeatureProtocolProto> WidgetProtocol
		{
			get
			{
				return this._widgetProtocol;
			}
			set
			{
				this._widgetProtocol = value;
			}
		}

		public AuthExtensionProto()
		{
		}

		IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
