/*
 * Carries the points of one real-time stroke as a repeated protobuf field. It also exposes them to
 * IRealtimeStrokeProto users as PenPoint.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.SmallProto
{
    [global::System.Serializable,
     global::ProtoBuf.ProtoContract(Name=@"RealTimeStrokeProto")]
    public class RealTimeStrokeProto : global::ProtoBuf.IExtensible,IRealtimeStrokeProto
    {
        public RealTimeStrokeProto() {}
        
        private ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Starts empty, so the deserializer appends into it and an empty message yields no null.
        /// </summary>
        private List<PointProto> _point = new List<PointProto>();
        [global::ProtoBuf.ProtoMember(1, Name = @"point", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PointProto> Point
        {
            get { return this._point; }
            set { this._point = value;}
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Builds a new list on each read holding the same point objects, so changing that list
        /// leaves Point untouched. If Point was set to null, the List constructor throws
        /// ArgumentNullException.
        /// </summary>
        public List<IPointProto> PenPoint => new List<IPointProto>(_point);
    }
}
