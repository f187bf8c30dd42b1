/*
 * Heads one real-time pen stroke with the page it is drawn on, the user drawing it, the pen colour
 * and an optional pen type. The first three are required fields held in plain ints, so they are
 * always written, even at 0, and have no presence flag. Only the type uses a nullable backing
 * value with Specified, ShouldSerialize and Reset members. The class also fulfils
 * IRealtimeStrokeHeaderProto for code that works through that interface.
 */
using System;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.SmallProto
{
    /// <summary>
    /// 画笔笔画头部
    /// </summary>
    [global::System.Serializable,
     global::ProtoBuf.ProtoContract(Name=@"RealTimeStrokeHeaderProto")]
    public class RealTimeStrokeHeaderProto : global::ProtoBuf.IExtensible, IRealtimeStrokeHeaderProto
    {
        public RealTimeStrokeHeaderProto() {}
        
        /// <summary>
        /// TwosComplement writes a plain varint. Small non-negative ids take few bytes, while a
        /// negative value takes ten.
        /// </summary>
        private int _currentPageId;
        /// <summary>
        /// 当前页码id
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"currentPageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CurrentPageId
        {
            get { return _currentPageId; }
            set { _currentPageId = value; }
        }
        private int _userId;
        /// <summary>
        /// 当前发画笔的用户的id
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _penColor;
        /// <summary>
        /// 画笔颜色
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"penColor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PenColor
        {
            get { return _penColor; }
            set { _penColor = value; }
        }
        /// <summary>
        /// Null until set, so Type reads 0 when absent. TypeSpecified shows whether the sender
        /// actually chose a pen type.
        /// </summary>
        private int? _type;
        /// <summary>
        /// 画笔类型
        /// (<see cref="Tutor.Foundation.Proto.Enum.RealTimePenType"/>)
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Type
        {
            get { return _type ?? default(int); }
            set { _type = value; }
        }
        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool TypeSpecified
        {
            get { return _type != null; }
            set
            {
                // Changes presence only on a real flip. True on an unset type stores 0, and false
                // on a set one clears it.
                if (value == (_type == null))
                    _type = value ? this.Type : (int?) null;
            }
        }

        private bool ShouldSerializeType()
        {
            return TypeSpecified;
        }
        private void ResetType()
        {
            TypeSpecified = false;
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
