/*
 * The protobuf-net message of one usage-log upload: the shared Header and the logged Entries.
 */
using ProtoBuf;

namespace Tutor.Foundation.Proto.Frog
{
    /// <summary>
    /// Field numbers 1 and 2 below identify each member on the wire. The C# names do not, so the
    /// numbers must stay the same for existing readers.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"PostData")]
    public class PostData : global::ProtoBuf.IExtensible
    {
        public PostData() { }

        private Header _head;

        /// <summary>
        /// Marked required. Head is field 1.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"head", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Header Head
        {
            get { return _head; }
            set { _head = value; }
        }
        /// <summary>
        /// Starts as an empty list, so entries can be added without a null check. When reading,
        /// protobuf-net appends the repeated field 2 items to this existing list.
        /// </summary>
        private global::System.Collections.Generic.List<Entry> _entries = new global::System.Collections.Generic.List<Entry>();

        [ProtoMember(2, Name = @"entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Entry> Entries
        {
            get { return _entries; }
            set { _entries = value; }
        }
        /// <summary>
        /// Holds fields that this contract does not declare, so they are kept through a
        /// read-and-write round trip.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
