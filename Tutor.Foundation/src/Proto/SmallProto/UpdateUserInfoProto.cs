/*
 * Carries a partial update of a user's device type code and camera availability as two optional
 * protobuf fields. Each has a nullable backing value, so an unset field is omitted instead of sent
 * as 0 or false. The getters return that default. The Specified, ShouldSerialize and Reset members
 * let protobuf-net and callers read and control presence. Unknown fields are retained in the
 * extension object.
 */
using System;


namespace Tutor.Foundation.Proto.SmallProto
{

    /// <summary>
    /// 更新学生信息
    /// </summary>
    [global::System.Serializable,
     global::ProtoBuf.ProtoContract(Name=@"UpdateUserInfoProto")]
    public class UpdateUserInfoProto : global::ProtoBuf.IExtensible
    {
        public UpdateUserInfoProto() {}
        
        /// <summary>
        /// Null until assigned, so DeviceType reads 0 when unset. DeviceTypeSpecified shows whether
        /// a code was actually sent.
        /// </summary>
        private int? _deviceType;
        /// <summary>
        /// <see cref="Tutor.Foundation.Proto.Enum.DeviceType"/>
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"deviceType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int DeviceType
        {
            get { return _deviceType ?? default(int); }
            set { _deviceType = value; }
        }
        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool DeviceTypeSpecified
        {
            get { return _deviceType != null; }
            set
            {
                // Only flips presence. True on an unset code stores 0, false on a set one clears
                // it, and a request matching the current state is ignored.
                if (value == (_deviceType == null))
                    _deviceType = value ? this.DeviceType : (int?) null;
            }
        }

        private bool ShouldSerializeDeviceType()
        {
            return DeviceTypeSpecified;
        }
        private void ResetDeviceType()
        {
            DeviceTypeSpecified = false;
        }

        /// <summary>
        /// Assigning false still marks the flag present and writes it. Leaving it unassigned keeps
        /// field 2 out of the message.
        /// </summary>
        private bool? _cameraAvailable;
        /// <summary>
        /// 摄像头是否可用
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cameraAvailable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool CameraAvailable
        {
            get { return _cameraAvailable ?? default(bool); }
            set { _cameraAvailable = value; }
        }
        /// <summary>
        /// 不参与序列化, 不可见于绑定
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
        public bool CameraAvailableSpecified
        {
            get { return _cameraAvailable != null; }
            set
            {
                // Turning presence on for an unset flag stores false as an explicit value; turning
                // it off returns the field to null.
                if (value == (_cameraAvailable == null))
                    _cameraAvailable = value ? this.CameraAvailable : (bool?) null;
            }
        }

        private bool ShouldSerializeCameraAvailable()
        {
            return CameraAvailableSpecified;
        }
        private void ResetCameraAvailable()
        {
            CameraAvailableSpecified = false;
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
