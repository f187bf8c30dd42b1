/*
 * Message holding two repeated fields, a list of user ids and a list of user entries, with no
 * required members. An empty list writes nothing to the wire.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Tutor.Foundation.Proto.LargeProto
{
    [Serializable, ProtoContract(Name = @"BanSnapshotProto")]
    public class BanSnapshotProto : IExtensible
    {
        public BanSnapshotProto() { }

        private IExtension extensionObject;

        /// <summary>
        /// Starts as an empty list so that reading can append into it. Assigning null through the
        /// setter removes that guarantee for later readers.
        /// </summary>
        private List<int> _userId = new List<int>();
        [ProtoMember(1, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
        public List<int> UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        private List<UserEntryProto> _user = new List<UserEntryProto>();
        [ProtoMember(2, Name = @"user", DataFormat = DataFormat.Default)]
        public List<UserEntryProto> User
        {
            get { return _user; }
            set { _user = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
