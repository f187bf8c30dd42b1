/*
 * Protocol-buffer message contracts for a room's microphone queue. They cover requests to apply
 * for, cancel, approve or cancel all mic slots, the matching replies, and snapshots of the queue,
 * the room's apply state and one user's mic status. Each class is a plain holder that protobuf-net
 * reads and writes by its ProtoMember field numbers. Requests embed whole UserEntryProto values,
 * while replies refer to users by integer id. Optional scalars sit in nullable backing fields, and
 * a Specified property, a ShouldSerialize method and a Reset method expose that presence to the
 * serializer. Each class also keeps an extension object, so fields it does not declare survive a
 * read and write round trip.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Tutor.Foundation.Proto.LargeProto
{
    /// <summary>
    /// Apply request: the applying user's required entry and an optional mic type code, which
    /// ApplyMicType also exposes as the MicType enum.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"ApplyMicProto")]

    [ProtoLogging("UserEntry")]

    public class ApplyMicProto : IExtensible
    {
        private UserEntryProto _userEntry;
        /// <summary>
        /// Null means field 2 was never set or never received; MicType then reads 0 and
        /// ShouldSerializeMicType keeps the field off the wire.
        /// </summary>
        private System.Nullable<int> _micType;

        /// <summary>
        /// Field 1 is required, so every message is expected to carry a user entry;
        /// DataFormat.Default writes the nested message length-prefixed.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"userEntry", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public UserEntryProto UserEntry
        {
            get { return _userEntry; }
            set { _userEntry = value; }
        }

        /// <summary>
        /// TwosComplement is plain varint encoding: a code from 0 to 127 takes one byte, while any
        /// negative code takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"micType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]

        public int MicType
        {
            // An unset field reads as 0, exactly like an explicit 0; only MicTypeSpecified tells
            // the two apart.
            get { return _micType ?? default(int); }
            set { _micType = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]

        public bool MicTypeSpecified
        {
            get { return _micType != null; }
            set
            {
                // Acts only when the requested presence differs from the current one. Setting true
                // on an unset field stores the getter's current value, 0, so the field becomes an
                // explicit 0; setting false on a set field clears it to null; any other call
                // changes nothing.
                if (value == (_micType == null))
                {
                    _micType = value ? this.MicType : (int?)null;
                }
            }
        }

        /// <summary>
        /// protobuf-net looks up ShouldSerializeMicType by naming convention before writing field
        /// 2, so an unset value is left out rather than written as 0.
        /// </summary>
        private bool ShouldSerializeMicType()
        {
            return MicTypeSpecified;
        }

        /// <summary>
        /// ResetMicType follows the ResetX convention and returns the field to its unset state
        /// rather than to an explicit 0.
        /// </summary>
        private void ResetMicType()
        {
            MicTypeSpecified = false;
        }
        /// <summary>
        /// Store for fields this contract does not declare; it is created only when the interface
        /// method below is called with createIfMissing true.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an IExtensible
        /// reference; with createIfMissing false and nothing stored it returns null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        /// <summary>
        /// Typed view over the MicType integer with no range check: an unset field reads as the
        /// enum member for 0, and a code the enum lacks becomes an unnamed enum value. Setting it
        /// always marks field 2 as present.
        /// </summary>
        public MicType ApplyMicType
        {
            get { return (MicType)MicType; }
            set { MicType = (int)value; }
        }
    }

    /// <summary>
    /// Reply to an apply request, holding a result code and a user id; both are required plain
    /// ints, so they are written even when 0.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"ApplyMicResultProto")]
    public class ApplyMicResultProto : IExtensible
    {
        private int _result;
        private int _userId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Cancel request. Unlike apply and approve, the initiating UserEntry is optional here; only
    /// the target entry is required, plus an optional reason code.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"CancelMicProto")]

    [ProtoLogging("UserEntry", "TargetUserEntry")]

    public class CancelMicProto : IExtensible
    {
        private UserEntryProto _userEntry;
        private UserEntryProto _targetUserEntry;
        private System.Nullable<int> _reason;

        /// <summary>
        /// DefaultValue(null) matches the unset state, so a null entry is simply left out of the
        /// message.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"userEntry", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public UserEntryProto UserEntry
        {
            get { return _userEntry; }
            set { _userEntry = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"targetUserEntry", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public UserEntryProto TargetUserEntry
        {
            get { return _targetUserEntry; }
            set { _targetUserEntry = value; }
        }

        /// <summary>
        /// Same presence scheme as MicType: Reason reads 0 when absent, and ReasonSpecified
        /// separates that from an explicit 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"reason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]

        public int Reason
        {
            get { return _reason ?? default(int); }
            set { _reason = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]

        public bool ReasonSpecified
        {
            get { return _reason != null; }
            set
            {
                // Example: setting ReasonSpecified true while _reason is null stores 0; setting it
                // false while _reason is 5 clears it, and the 5 is lost.
                if (value == (_reason == null))
                {
                    _reason = value ? Reason : (int?)null;
                }
            }
        }

        private bool ShouldSerializeReason()
        {
            return ReasonSpecified;
        }

        private void ResetReason()
        {
            ReasonSpecified = false;
        }
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Reply to a cancel: a required result code and target_user_id, while user_id is optional and
    /// tracked for presence.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"CancelMicResultProto")]

    public class CancelMicResultProto : IExtensible
    {
        private int _result;
        /// <summary>
        /// Nullable, so an omitted user_id reads 0 through UserId yet stays distinguishable through
        /// UserIdSpecified.
        /// </summary>
        private System.Nullable<int> _userId;
        private int _targetUserId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]

        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]

        public int UserId
        {
            get { return _userId ?? default(int); }
            set { _userId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]

        public bool UserIdSpecified
        {
            get { return _userId != null; }
            set
            {
                if (value == (_userId == null))
                {
                    _userId = value ? UserId : (int?)null;
                }
            }
        }

        private bool ShouldSerializeUserId()
        {
            return UserIdSpecified;
        }

        private void ResetUserId()
        {
            UserIdSpecified = false;
        }

        /// <summary>
        /// Field 3 is declared after the optional field 2; protobuf-net orders members by field
        /// number, not by their position in the class.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"target_user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int TargetUserId
        {
            get { return _targetUserId; }
            set { _targetUserId = value; }
        }
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Approve request naming the approving user's entry and the target's entry; both are required,
    /// and with no optional scalars there are no presence helpers.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"ApproveMicProto")]

    [ProtoLogging("UserEntry", "TargetUserEntry")]

    public class ApproveMicProto : IExtensible
    {
        private UserEntryProto _userEntry;
        private UserEntryProto _targetUserEntry;
        private IExtension extensionObject;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"userEntry", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public UserEntryProto UserEntry
        {
            get { return _userEntry; }
            set { _userEntry = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"targetUserEntry", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public UserEntryProto TargetUserEntry
        {
            get { return _targetUserEntry; }
            set { _targetUserEntry = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Reply for a random approval, holding the operating user id, the target user id and a 64-bit
    /// timestamp; unlike the other replies it has no result code.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"RandomApproveMicResultProto")]
    public class RandomApproveMicResultProto : IExtensible
    {
        private int _operateUserId;
        private int _targetUserId;
        private long _timestamp;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"operate_user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int OperateUserId
        {
            get { return _operateUserId; }
            set { _operateUserId = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"target_user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int TargetUserId
        {
            get { return _targetUserId; }
            set { _targetUserId = value; }
        }

        /// <summary>
        /// A long written as a plain varint; this contract does not state its unit or epoch.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Approval reply with result, both user ids and a target team id; only the team id may be
    /// absent.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"ApproveMicResultProto")]
    public class ApproveMicResultProto : IExtensible
    {
        private int _result;
        private int _userId;
        private int _targetUserId;
        private System.Nullable<int> _targetUserTeamId;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"target_user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int TargetUserId
        {
            get { return _targetUserId; }
            set { _targetUserId = value; }
        }

        /// <summary>
        /// TargetUserTeamId reads 0 when the sender omitted field 4, so check
        /// TargetUserTeamIdSpecified before treating 0 as a team id.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"target_user_team_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]

        public int TargetUserTeamId
        {
            get { return _targetUserTeamId ?? default(int); }
            set { _targetUserTeamId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]

        public bool TargetUserTeamIdSpecified
        {
            get { return _targetUserTeamId != null; }
            set
            {
                if (value == (_targetUserTeamId == null))
                {
                    _targetUserTeamId = value ? TargetUserTeamId : (int?)null;
                }
            }
        }

        private bool ShouldSerializeTargetUserTeamId()
        {
            return TargetUserTeamIdSpecified;
        }

        private void ResetTargetUserTeamId()
        {
            TargetUserTeamIdSpecified = false;
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Cancel-all request whose only payload is the requesting user's required entry.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"CancelAllMicProto")]

    [ProtoLogging("UserEntry")]

    public class CancelAllMicProto : IExtensible
    {
        private UserEntryProto _userEntry;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"userEntry", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public UserEntryProto UserEntry
        {
            get { return _userEntry; }
            set { _userEntry = value; }
        }
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Reply to cancel-all with a required result code and user id, both written even when 0.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"CancelAllMicResultProto")]

    public class CancelAllMicResultProto : IExtensible
    {
        private int _result;
        private int _userId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Queue snapshot: a repeated list of user entries plus an optional approve index.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"MicQueueProto")]

    public class MicQueueProto : IExtensible
    {
        /// <summary>
        /// Starts as an empty list, so deserialization appends to it and callers can add entries
        /// without a null check; the public setter can still replace the list with null.
        /// </summary>
        private List<UserEntryProto> _userEntry = new List<UserEntryProto>();
        private System.Nullable<int> _approveIndex;
        /// <summary>
        /// Repeated field 1: each entry is written as its own field-1 record, and an empty list
        /// writes nothing, so an empty queue and an absent field arrive the same way.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"userEntry", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<UserEntryProto> UserEntry
        {
            get { return _userEntry; }
            set { _userEntry = value; }
        }

        /// <summary>
        /// With no value, ApproveIndex reads 0, which is also the index of the first entry, so
        /// ApproveIndexSpecified is the only way to tell the two apart.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"approve_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]

        public int ApproveIndex
        {
            get { return _approveIndex ?? default(int); }
            set { _approveIndex = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]

        public bool ApproveIndexSpecified
        {
            get { return _approveIndex != null; }
            set
            {
                if (value == (_approveIndex == null))
                {
                    _approveIndex = value ? ApproveIndex : (int?)null;
                }
            }
        }

        private bool ShouldSerializeApproveIndex()
        {
            return ApproveIndexSpecified;
        }

        private void ResetApproveIndex()
        {
            ApproveIndexSpecified = false;
        }
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Room-wide apply state: a required apply count, an optional on flag and an optional mic type
    /// code.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"RoomApplyMicStateProto")]

    [ProtoLogging("ApplyCount", "On")]

    public class RoomApplyMicStateProto : IExtensible
    {
        private int _applyCount;

        /// <summary>
        /// bool? so an omitted on flag reads false through On but still reports unset through
        /// OnSpecified.
        /// </summary>
        private System.Nullable<bool> _on;

        private System.Nullable<int> _micType;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"apply_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ApplyCount
        {
            get { return _applyCount; }
            set { _applyCount = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"on", DataFormat = global::ProtoBuf.DataFormat.Default)]

        public bool On
        {
            get { return _on ?? default(bool); }
            set { _on = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]

        public bool OnSpecified
        {
            get { return _on != null; }
            set
            {
                // Example: setting OnSpecified true on an unset flag stores On, which is false at
                // that point, so the flag becomes an explicit false.
                if (value == (_on == null))
                {
                    _on = value ? On : (bool?)null;
                }
            }
        }

        private bool ShouldSerializeOn()
        {
            return OnSpecified;
        }

        private void ResetOn()
        {
            OnSpecified = false;
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"micType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]

        public int MicType
        {
            get { return _micType ?? default(int); }
            set { _micType = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]

        public bool MicTypeSpecified
        {
            get { return _micType != null; }
            set
            {
                if (value == (_micType == null))
                {
                    _micType = value ? this.MicType : (int?)null;
                }
            }
        }

        private bool ShouldSerializeMicType()
        {
            return MicTypeSpecified;
        }

        private void ResetMicType()
        {
            MicTypeSpecified = false;
        }
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        /// <summary>
        /// Read-only, unlike the one in ApplyMicProto, so the type changes only through MicType;
        /// with field 3 absent it yields the enum member for 0.
        /// </summary>
        public MicType ApplyMicType
        {
            get { return (MicType)MicType; }
        }
    }

    /// <summary>
    /// One user's mic status with three independently optional fields; if all three are absent,
    /// every getter returns false or 0.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"UserMicStateProto")]

    [ProtoLogging("OnMic", "Applied", "ApplyIndex")]

    public class UserMicStateProto : IExtensible
    {
        private System.Nullable<bool> _onMic;

        private System.Nullable<bool> _applied;

        private System.Nullable<int> _applyIndex;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"on_mic", DataFormat = global::ProtoBuf.DataFormat.Default)]

        public bool OnMic
        {
            get { return _onMic ?? default(bool); }
            set { _onMic = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]

        public bool OnMicSpecified
        {
            get { return _onMic != null; }
            set
            {
                // Same toggle rule as the other Specified setters: turning presence on keeps the
                // current value, false when unset, and turning it off clears it.
                if (value == (_onMic == null))
                {
                    _onMic = value ? OnMic : (bool?)null;
                }
            }
        }

        private bool ShouldSerializeOnMic()
        {
            return OnMicSpecified;
        }

        private void ResetOnMic()
        {
            OnMicSpecified = false;
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"applied", DataFormat = global::ProtoBuf.DataFormat.Default)]

        public bool Applied
        {
            get { return _applied ?? default(bool); }
            set { _applied = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]

        public bool AppliedSpecified
        {
            get { return _applied != null; }
            set
            {
                if (value == (_applied == null))
                {
                    _applied = value ? Applied : (bool?)null;
                }
            }
        }

        private bool ShouldSerializeApplied()
        {
            return AppliedSpecified;
        }

        private void ResetApplied()
        {
            AppliedSpecified = false;
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"apply_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]

        public int ApplyIndex
        {
            // Reads 0 both when 0 was sent and when the field was omitted; ApplyIndexSpecified
            // separates the two.
            get { return _applyIndex ?? default(int); }
            set { _applyIndex = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]

        public bool ApplyIndexSpecified
        {
            get { return _applyIndex != null; }
            set
            {
                if (value == (_applyIndex == null))
                {
                    _applyIndex = value ? ApplyIndex : (int?)null;
                }
            }
        }

        private bool ShouldSerializeApplyIndex()
        {
            return ApplyIndexSpecified;
        }

        private void ResetApplyIndex()
        {
            ApplyIndexSpecified = false;
        }
        /// <summary>
        /// Per-instance store for undeclared fields, as in every other message here.
        /// </summary>
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
