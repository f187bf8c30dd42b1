/*
 * Carries a change to one ballot card: an id, a state code and an availability flag, each an
 * optional protobuf field. Each field keeps a nullable backing value, so an unset field can be
 * told apart from one set to 0 or false. The public getter hides that difference by returning the
 * default. The paired Specified property, ShouldSerialize method and Reset method expose and
 * control presence for protobuf-net. Unknown fields read from the wire are held in the extension
 * object so they survive a re-serialize.
 */
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.SmallProto
{
    #region 投票卡牌状态改变
    [global::System.Serializable,
     global::ProtoBuf.ProtoContract(Name = @"BallotCardStateProto")]
    public class BallotCardStateProto : global::ProtoBuf.IExtensible
    {
        public BallotCardStateProto()
        {
        }

        /// <summary>
        /// Null means the id was never set or was reset. Any assignment through Id, including 0,
        /// makes it present and therefore written.
        /// </summary>
        private long? _id;

        /// <summary>
        /// Id
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long Id
        {
            get { return _id ?? default(long); }
            set { _id = value; }
        }

        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool IdSpecified
        {
            get { return _id != null; }
            set
            {
                // Acts only when the request differs from the current presence. Asking for true on
                // an unset id stores Id's default, 0, so a zero is then written. Asking for false
                // on a set id drops it back to null. A request matching the current state changes
                // nothing.
                if (value == (_id == null))
                    _id = value ? this.Id : (long?) null;
            }
        }

        /// <summary>
        /// protobuf-net calls this by naming convention to decide whether field 1 is written, so an
        /// unset id costs no bytes.
        /// </summary>
        private bool ShouldSerializeId()
        {
            return IdSpecified;
        }

        private void ResetId()
        {
            IdSpecified = false;
        }

        private int? _state;

        /// <summary>
        /// 状态（<see cref="Foundation.Proto.Enum.BallotCardState"/>）
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int State
        {
            get { return _state ?? default(int); }
            set { _state = value; }
        }

        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool StateSpecified
        {
            get { return _state != null; }
            set
            {
                // Follows the same rule as IdSpecified: turning it on for an unset state records 0
                // as an explicit value.
                if (value == (_state == null))
                    _state = value ? this.State : (int?) null;
            }
        }

        private bool ShouldSerializeState()
        {
            return StateSpecified;
        }

        private void ResetState()
        {
            StateSpecified = false;
        }

        /// <summary>
        /// A false Available read back is ambiguous on its own. AvailableSpecified tells whether
        /// false was actually sent.
        /// </summary>
        private bool? _available;

        /// <summary>
        /// 是否可用
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"available", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Available
        {
            get { return _available ?? default(bool); }
            set { _available = value; }
        }

        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool AvailableSpecified
        {
            get { return _available != null; }
            set
            {
                if (value == (_available == null))
                    _available = value ? this.Available : (bool?) null;
            }
        }

        private bool ShouldSerializeAvailable()
        {
            return AvailableSpecified;
        }

        private void ResetAvailable()
        {
            AvailableSpecified = false;
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
    #endregion
}
