/*
 * Reply message that pairs an integer result code with the all_ban state it refers to. Both fields
 * are required, so both are written even when they are 0 or false.
 */
using System;
using ProtoBuf;

namespace Tutor.Foundation.Proto.LargeProto
{
    [Serializable, ProtoContract(Name = @"AllBanResultProto")]
    public class AllBanResultProto : IExtensible
    {
        public AllBanResultProto() { }

        private int _result;
        /// <summary>
        /// TwosComplement writes the int as a plain varint, so a negative result code takes ten
        /// bytes on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = DataFormat.TwosComplement)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }

        private bool _allBan;
        [ProtoMember(2, IsRequired = true, Name = @"all_ban", DataFormat = DataFormat.Default)]
        public bool AllBan
        {
            get { return _allBan; }
            set { _allBan = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
