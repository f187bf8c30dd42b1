/*
 * Two protobuf-net message contracts for editing a section tree. UpdateSectionProto carries a
 * whole list of sections. InsertSectionProto carries one section plus the parent and
 * previous-sibling ids that SectionProto.InsertSubSection uses to place it. Both expose their data
 * through read-only interface views and keep unrecognised wire fields in an extension object.
 */
using System.Collections.Generic;
using ProtoBuf;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.LargeProto
{
    [ProtoContract(Name = @"UpdateSectionProto")]
    [global::System.Serializable]
    public class UpdateSectionProto : IExtensible, IUpdateSectionProto
    {
        /// <summary>
        /// Starts as an empty list so a message with no section entries reads back as zero items
        /// rather than null, though the setter can still assign null.
        /// </summary>
        private List<SectionProto> _section = new List<SectionProto>();

        [ProtoMember(1, Name = @"section", DataFormat = DataFormat.Default)]
        public List<SectionProto> Section
        {
            get { return _section; }
            set { _section = value; }
        }

        /// <summary>
        /// Returns a shallow copy: adding to or removing from the returned list leaves _section
        /// unchanged, but the SectionProto objects are shared. If Section was set to null, building
        /// the copy throws ArgumentNullException.
        /// </summary>
        List<ISectionProto> IUpdateSectionProto.Section
        {
            get { return new List<ISectionProto>(_section); }
        }

        private IExtension extensionObject;

        /// <summary>
        /// protobuf-net keeps fields it does not recognise in this holder, so they survive a read
        /// followed by a write.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract(Name = @"InsertSectionProto")]
    [global::System.Serializable]
    public class InsertSectionProto : IExtensible, IInsertSectionProto
    {
        private int _parentId;

        /// <summary>
        /// Matched against SectionProto.Id during insertion; a value of zero or less makes
        /// InsertSubSection reject the request outright.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"parent_id", DataFormat = DataFormat.TwosComplement)]
        public int ParentId
        {
            get { return _parentId; }
            set { _parentId = value; }
        }

        private int _previousSiblingId;

        /// <summary>
        /// Zero or less means the section becomes the first child; otherwise it goes right after
        /// the child with this id.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"previous_sibling_id", DataFormat = DataFormat.TwosComplement)]
        public int PreviousSiblingId
        {
            get { return _previousSiblingId; }
            set { _previousSiblingId = value; }
        }

        private SectionProto _section;

        [ProtoMember(3, IsRequired = true, Name = @"section", DataFormat = DataFormat.Default)]
        public SectionProto Section
        {
            get { return _section; }
            set { _section = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        ISectionProto IInsertSectionProto.Section
        {
            // Hands out the same instance, not a copy, so InsertSubSection links this exact object
            // into the tree.
            get { return this._section; }
        }
    }
}
