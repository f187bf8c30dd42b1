/*
 * Holds two repeated protobuf fields, a list of user ids at tag 1 and a list of UserEntryProto
 * items at tag 2, with an extension holder for unknown tags.
 */
using System.Collections.Generic;

namespace Tutor.Foundation.Proto.SmallProto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BanSnapshotProto")]
    public class BanSnapshotProto : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Starts as an empty list rather than null, so callers can add right away. Without
        /// IsPacked, each int is written with its own tag.
        /// </summary>
        private List<int> _userId = new List<int>();

        [global::ProtoBuf.ProtoMember(1, Name = @"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// Also created empty, so a snapshot with no entries has an empty list rather than null.
        /// </summary>
        private global::System.Collections.Generic.List<UserEntryProto> _user = new global::System.Collections.Generic.List<UserEntryProto>();
        
        [global::ProtoBuf.ProtoMember(2, Name = @"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<UserEntryProto> User
        {
            get { return _user; }
            set { _user = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
