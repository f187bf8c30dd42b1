/*
 * Identifies a points ranking by one optional id, backed by a nullable long so that an absent id
 * differs from 0. RankId reads 0 when unset, and RankIdSpecified reports whether it was actually
 * present. protobuf-net asks ShouldSerializeRankId whether to write field 1. The logging attribute
 * takes the member name through nameof, keeping it tied to the property.
 */
using System;

namespace Tutor.Foundation.Proto.SmallProto
{

    [global::System.Serializable,
        global::ProtoBuf.ProtoContract(Name=@"RewardStateProto"),
        ProtoLogging(new[] { nameof(RankId) })]
    public class RewardStateProto : global::ProtoBuf.IExtensible
    {
        public RewardStateProto() {}

        private long? _rankId;
        /// <summary>
        /// 积分排行榜 id
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rankId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long RankId
        {
            get { return _rankId ?? default(long); }
            set { _rankId = value; }
        }
        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool RankIdSpecified
        {
            get { return _rankId != null; }
            set
            {
                // Acts only when presence would change. True on an unset id stores 0, and false on
                // a set id resets it to null.
                if (value == (_rankId == null))
                    _rankId = value ? this.RankId : (long?) null;
            }
        }

        private bool ShouldSerializeRankId()
        {
            return RankIdSpecified;
        }
        private void ResetRankId()
        {
            RankIdSpecified = false;
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
