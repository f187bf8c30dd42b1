/*
 * Carries a room-wide ban flag and, optionally, the user entry behind it as a protobuf-net
 * message. The all_ban field is required and always written, even when false, while src_user is
 * written only when it is not null.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace Tutor.Foundation.Proto.LargeProto
{
    [Serializable, ProtoContract(Name = @"AllBanProto")]
    public class AllBanProto : IExtensible
    {
        public AllBanProto() { }

        private bool _allBan;
        [ProtoMember(1, IsRequired = true, Name = @"all_ban", DataFormat = DataFormat.Default)]
        public bool AllBan
        {
            get { return _allBan; }
            set { _allBan = value; }
        }

        private UserEntryProto _srcUser;
        [ProtoMember(2, IsRequired = false, Name = @"src_user", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public UserEntryProto SrcUser
        {
            get { return _srcUser; }
            set { _srcUser = value; }
        }

        private IExtension extensionObject;
        /// <summary>
        /// Unknown fields met while reading are kept in extensionObject, so they survive a
        /// read-and-write round trip. The object is created lazily, only when createIfMissing asks
        /// for it.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
