/*
 * Announces that the statistics of one ballot card changed, carrying only its id. The id is
 * required and stored in a plain long, so it has no presence flag and is always written, even when
 * 0. Unknown wire fields are kept in the extension object for round-tripping.
 */
using System;

namespace Tutor.Foundation.Proto.SmallProto
{
    /// <summary>
    /// 系统中选项统计数字发生改变
    /// </summary>
    [global::System.Serializable,
     global::ProtoBuf.ProtoContract(Name=@"BallotCardStatisticsUpdatedProto")]
    public class BallotCardStatisticsUpdatedProto : global::ProtoBuf.IExtensible
    {
        public BallotCardStatisticsUpdatedProto() {}
        
        private long _id;
        /// <summary>
        /// id
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
