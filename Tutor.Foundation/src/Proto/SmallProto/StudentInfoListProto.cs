/*
 * Wraps a list of student entries as one repeated protobuf field. The extension object keeps
 * unknown fields for round-tripping.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;


namespace Tutor.Foundation.Proto.SmallProto
{

    /// <summary>
    /// 学生信息列表
    /// </summary>
    [global::System.Serializable,
     global::ProtoBuf.ProtoContract(Name=@"StudentInfoListProto")]
    public class StudentInfoListProto : global::ProtoBuf.IExtensible
    {
        public StudentInfoListProto() {}
        
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Initialised empty, so deserializing appends into it and a message without students
        /// yields an empty list, not null. Assigning null through Student removes that guarantee.
        /// </summary>
        private List<StudentInfoProto> _student = new List<StudentInfoProto>();
        /// <summary>
        /// 学生信息列表
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"student", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<StudentInfoProto> Student
        {
            get { return this._student; }
            set { this._student = value;}
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
