/*
 * Pairs a required id at tag 1 with a repeated list of sections at tag 2. It adds a
 * page-to-section map and a page list that are created lazily and never serialized. Through
 * IKeynoteInfoProto it also exposes the sections as a separate list copy.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.SmallProto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"KeynoteInfoProto")]
    public class KeynoteInfoProto : IExtensible, IKeynoteInfoProto
    {
        private int _id;
        private IExtension extensionObject;

        public KeynoteInfoProto()
        { }
        /// <summary>
        /// Neither cache has a ProtoMember attribute, so both start null after deserialization and
        /// are created empty on first access. Nothing in this class fills them.
        /// </summary>
        private Dictionary<int, ISectionProto> _dictionaryPageToSections;
        private List<IPageProto> _pages;

        private global::System.Collections.Generic.List<SectionProto> _section = new global::System.Collections.Generic.List<SectionProto>();

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, Name = @"section", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<SectionProto> Section
        {
            get { return _section; }
            set { _section = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }


        public Dictionary<int, ISectionProto> PageToSections
        {
            get { return _dictionaryPageToSections ?? (_dictionaryPageToSections = new Dictionary<int, ISectionProto>()); }
        }

        /// <summary>
        /// Returns a new list on every read, so adding or removing through it leaves Section
        /// untouched, though the section objects themselves are shared.
        /// </summary>
        List<ISectionProto> IKeynoteInfoProto.SectionCopy
        {
            get { return new List<ISectionProto>(_section); }
        }

        /// <summary>
        /// Returns the same cached list on every read, so changes made through it persist between
        /// calls.
        /// </summary>
        public List<IPageProto> PagesCopy
        {
            get { return _pages ?? (_pages = new List<IPageProto>()); }
        }
    }
}
