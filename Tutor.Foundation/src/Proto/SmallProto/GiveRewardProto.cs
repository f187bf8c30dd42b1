/*
 * Describes one reward grant: which reward, the user who granted it, the user who received points,
 * and how many points. The reward id and score are optional scalars with nullable backing values
 * and Specified, ShouldSerialize and Reset members for presence. The two users are nested messages
 * whose presence is simply whether the reference is non-null. Unknown fields are retained via the
 * extension object.
 */
using System;
using System.Xml.Serialization;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.SmallProto
{
    /// <summary>
    /// 发放奖励积分
    /// </summary>
    [global::System.Serializable,
     global::ProtoBuf.ProtoContract(Name = @"GiveRewardProto")]
    public class GiveRewardProto : global::ProtoBuf.IExtensible
    {
        public GiveRewardProto()
        {
        }

        /// <summary>
        /// Null until assigned, after which RewardId reads 0 when unset. Check RewardIdSpecified
        /// before treating 0 as a real id.
        /// </summary>
        private long? _rewardId;

        /// <summary>
        /// 发放奖励的 id
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rewardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long RewardId
        {
            get { return _rewardId ?? default(long); }
            set { _rewardId = value; }
        }

        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool RewardIdSpecified
        {
            get { return _rewardId != null; }
            set
            {
                // Toggles presence only when it would change. True on an unset id stores 0, and
                // false on a set id clears it.
                if (value == (_rewardId == null))
                    _rewardId = value ? this.RewardId : (long?) null;
            }
        }

        private bool ShouldSerializeRewardId()
        {
            return RewardIdSpecified;
        }

        private void ResetRewardId()
        {
            RewardIdSpecified = false;
        }

        /// <summary>
        /// This field has no Specified pair: a null user is not written. After reading, it stays
        /// null when the sender omitted field 2, so callers must null-check it.
        /// </summary>
        private UserEntryProto _operateUser;

        /// <summary>
        /// 发放奖励的用户
        /// </summary>
       [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"operateUser", DataFormat = global::ProtoBuf.DataFormat.Default)]
       [global::System.ComponentModel.DefaultValue(null)]
        public UserEntryProto OperateUser
        {
            get { return _operateUser; }
            set { _operateUser = value; }
        }

        private UserEntryProto _targetUser;

        /// <summary>
        /// 获得奖励积分的用户
        /// </summary>
       [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"targetUser", DataFormat = global::ProtoBuf.DataFormat.Default)]
       [global::System.ComponentModel.DefaultValue(null)]
        public UserEntryProto TargetUser
        {
            get { return _targetUser; }
            set { _targetUser = value; }
        }

        /// <summary>
        /// An explicit score of 0 and an absent score both read 0 through Score; ScoreSpecified
        /// separates them.
        /// </summary>
        private int? _score;

        /// <summary>
        /// 获得的积分
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Score
        {
            get { return _score ?? default(int); }
            set { _score = value; }
        }

        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool ScoreSpecified
        {
            get { return _score != null; }
            set
            {
                if (value == (_score == null))
                    _score = value ? this.Score : (int?) null;
            }
        }

        /// <summary>
        /// Gives protobuf-net the write decision for field 4. ResetScore clears the field through
        /// the same Specified setter, so writing and clearing agree.
        /// </summary>
        private bool ShouldSerializeScore()
        {
            return ScoreSpecified;
        }

        private void ResetScore()
        {
            ScoreSpecified = false;
        }

        /// <summary>
        /// Holds fields this class does not declare so they are written back unchanged. The object
        /// is created lazily only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
