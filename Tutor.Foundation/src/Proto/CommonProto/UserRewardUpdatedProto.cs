/*
 * Defines a protobuf-net message with five optional numbers: reward id (1, long), reward type (2,
 * int), total score (3, int), delta score (4, int) and source id (5, long). Each uses the same
 * pattern: a nullable field, a getter that reads absent as 0, a Specified flag, and
 * ShouldSerialize and Reset methods that write or clear that field alone. Because the fields are
 * independent, a message may carry any subset of them. Nothing here ties the total score to the
 * delta score or checks their signs. Unknown fields are kept in the extension object.
 */
using System;
using ProtoBuf;

namespace Tutor.Foundation.Proto.CommonProto
{
    [Serializable, global::ProtoBuf.ProtoContract(Name = @"UserRewardUpdatedProto")]
    public class UserRewardUpdatedProto : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null means not sent. RewardId then returns 0, so only RewardIdSpecified tells a missing
        /// id from a real 0.
        /// </summary>
        private long? _rewardId;
        /// <summary>
        /// An explicit empty constructor leaves every field null, so all five start absent.
        /// </summary>
        public UserRewardUpdatedProto() {}

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"rewardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long RewardId
        {
            get { return _rewardId ?? default(long); }
            set { _rewardId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool RewardIdSpecified
        {
            get { return _rewardId != null; }
            // Switching on from unset stores a present 0. Switching off clears the id. Setting the
            // current state again does nothing.
            set { if (value == (_rewardId == null)) _rewardId = value ? this.RewardId : (long?)null; }
        }
        private bool ShouldSerializeRewardId() { return RewardIdSpecified; }
        private void ResetRewardId() { RewardIdSpecified = false; }
        
        /// <summary>
        /// This is a raw int with no enum mapping here, so any number the sender uses is kept as it
        /// is.
        /// </summary>
        private int? _rewardType;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"rewardType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RewardType
        {
            get { return _rewardType ?? default(int); }
            set { _rewardType = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool RewardTypeSpecified
        {
            get { return _rewardType != null; }
            set { if (value == (_rewardType == null)) _rewardType = value ? this.RewardType : (int?)null; }
        }
        private bool ShouldSerializeRewardType() { return RewardTypeSpecified; }
        private void ResetRewardType() { RewardTypeSpecified = false; }
        
        /// <summary>
        /// Total score and delta score are stored separately. For example, a total of 120 and a
        /// delta of 20 arrive as two independent fields, and nothing here derives one from the
        /// other.
        /// </summary>
        private int? _totalScore;

        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = @"totalScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int TotalScore
        {
            get { return _totalScore ?? default(int); }
            set { _totalScore = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool TotalScoreSpecified
        {
            get { return _totalScore != null; }
            set { if (value == (_totalScore == null)) _totalScore = value ? this.TotalScore : (int?)null; }
        }
        private bool ShouldSerializeTotalScore() { return TotalScoreSpecified; }
        private void ResetTotalScore() { TotalScoreSpecified = false; }
        
        private int? _deltaScore;

        /// <summary>
        /// TwosComplement writes a plain varint. A negative delta such as -5 takes ten bytes on the
        /// wire, where a zigzag encoding would need one.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = @"deltaScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int DeltaScore
        {
            get { return _deltaScore ?? default(int); }
            set { _deltaScore = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool DeltaScoreSpecified
        {
            get { return _deltaScore != null; }
            // The same rule applies: turning the flag on from unset gives a present 0, and turning
            // it off nulls the delta.
            set { if (value == (_deltaScore == null)) _deltaScore = value ? this.DeltaScore : (int?)null; }
        }
        private bool ShouldSerializeDeltaScore() { return DeltaScoreSpecified; }
        private void ResetDeltaScore() { DeltaScoreSpecified = false; }
        
        private long? _sourceId;

        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name = @"sourceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long SourceId
        {
            get { return _sourceId ?? default(long); }
            set { _sourceId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool SourceIdSpecified
        {
            get { return _sourceId != null; }
            // Turning the flag on while unset stores a source id of 0 as present. Turning it off
            // clears it.
            set { if (value == (_sourceId == null)) _sourceId = value ? this.SourceId : (long?)null; }
        }
        private bool ShouldSerializeSourceId() { return SourceIdSpecified; }
        private void ResetSourceId() { SourceIdSpecified = false; }
        
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Creates the extension store only when createIfMissing is true and none exists yet.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
