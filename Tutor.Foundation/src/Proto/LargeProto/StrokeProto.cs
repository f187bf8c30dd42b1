/*
 * Defines the ink messages for a page. StrokeProto describes one stroke operation by one user on
 * one page: its type, separate pen and eraser point lists, an optional pen type, colour and stroke
 * id, related stroke ids and an optional displacement. StrokeInfoProto groups a list of
 * StrokeProto under a single page id. Optional scalars use nullable fields with
 * Specified/ShouldSerialize/Reset members so protobuf-net can omit them, while repeated fields
 * start as empty lists. The explicit interface members return freshly built lists typed by
 * interface, so callers going through IStrokeProto or IStrokeInfoProto get new lists holding the
 * same element objects.
 */
namespace Tutor.Foundation.Proto.LargeProto {
    using System;
    using ProtoBuf;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Tutor.Foundation.Proto;
    using Tutor.Foundation.Proto.Interface;
    
    
    /// <summary>
    /// 笔迹内容
    /// </summary>
    [System.Serializable()]
    [ProtoBuf.ProtoContractAttribute(Name="StrokeProto")]
    public class StrokeProto : ProtoBuf.IExtensible, IStrokeProto {
        
        /// <summary>
        /// Holds the stroke type as a raw int; nothing here checks it against a range, so any value
        /// round-trips unchanged.
        /// </summary>
        private int _strokeType;
        
        private int _currentPageId;
        
        private int _userId;
        
        /// <summary>
        /// Each nullable field here is null while its value is absent; the getter then returns 0,
        /// and only the matching Specified property can tell absence from a real 0.
        /// </summary>
        private int? _penType;
        
        /// <summary>
        /// Starts empty so callers can add points without a null check; the public setter can still
        /// replace it with null.
        /// </summary>
        private global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto> _penPoint = new global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto>();
        
        private global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto> _eraserPoint = new global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto>();
        
        private int? _penColor;
        
        /// <summary>
        /// 64-bit and ZigZag-encoded. An unset id reads as 0 through StrokeId, so test
        /// StrokeIdSpecified before treating 0 as a real id.
        /// </summary>
        private long? _strokeId;
        
        /// <summary>
        /// Not marked IsPacked, so each id is written as its own tagged ZigZag varint.
        /// </summary>
        private global::System.Collections.Generic.List<long> _relatedStrokeId = new global::System.Collections.Generic.List<long>();
        
        /// <summary>
        /// Stays null unless assigned; a null message field is not written, so a stroke with no
        /// displacement is read back with null here.
        /// </summary>
        private Tutor.Foundation.Proto.CommonProto.VectorProto _displacement;
        
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// 笔迹类型(StrokeTypeEnum)
        /// [Client => Server(sending)]
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(1, IsRequired=true, Name="stroke_type", DataFormat=ProtoBuf.DataFormat.ZigZag)]
        public int StrokeType {
            get {
                return this._strokeType;
            }
            set {
                this._strokeType = value;
            }
        }
        
        /// <summary>
        /// 当前页ID
        /// [Client => Server(sending)]
        /// [Server(sending) => Client]
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(2, IsRequired=true, Name="current_page_id", DataFormat=ProtoBuf.DataFormat.ZigZag)]
        public int CurrentPageId {
            get {
                return this._currentPageId;
            }
            set {
                this._currentPageId = value;
            }
        }
        
        /// <summary>
        /// 学生用户ID
        /// [Client => Server(sending)]
        /// [Server(sending) => Client]
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(3, IsRequired=true, Name="user_id", DataFormat=ProtoBuf.DataFormat.ZigZag)]
        public int UserId {
            get {
                return this._userId;
            }
            set {
                this._userId = value;
            }
        }
        
        /// <summary>
        /// 笔类型(PenRegionEnum)，仅cache时有用（这个字段现在主要用于过滤trigger和clocker的sys stroke）
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(4, IsRequired=false, Name="pen_type", DataFormat=ProtoBuf.DataFormat.ZigZag)]
        public int PenType {
            get {
                return this._penType ?? default(int);
            }
            set {
                this._penType = value;
            }
        }
        
        /// <summary>
        /// Setting true on an absent pen type stores 0, the getter's default; setting false clears
        /// it. Setting the state it already has changes nothing, so a stored value is never
        /// overwritten here.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.ComponentModel.Browsable(false)]
        public bool PenTypeSpecified {
            get {
                return this._penType != null;
            }
            set {
                if (value == (this._penType == null)) {
                    this._penType = value ? this.PenType : ((int?)(null));
                }
            }
        }
        
        /// <summary>
        /// protobuf-net locates these private methods by name; the same holds for the PenColor and
        /// StrokeId pairs below.
        /// </summary>
        private bool ShouldSerializePenType() {
            return this.PenTypeSpecified;
        }
        
        private void ResetPenType() {
            this.PenTypeSpecified = false;
        }
        
        /// <summary>
        /// 笔迹点列表
        /// 新增笔迹、ERASER时有值
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(5, Name="pen_point", DataFormat=ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto> PenPoint {
            get {
                return this._penPoint;
            }
            set {
                this._penPoint = value;
            }
        }
        
        /// <summary>
        /// 擦除点列表
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(6, Name="eraser_point", DataFormat=ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto> EraserPoint {
            get {
                return this._eraserPoint;
            }
            set {
                this._eraserPoint = value;
            }
        }
        
        /// <summary>
        /// 笔颜色
        /// 新增笔迹、ERASER时有值
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(7, IsRequired=false, Name="pen_color", DataFormat=ProtoBuf.DataFormat.ZigZag)]
        public int PenColor {
            get {
                return this._penColor ?? default(int);
            }
            set {
                this._penColor = value;
            }
        }
        
        /// <summary>
        /// Same toggle rule as PenTypeSpecified: true on an absent colour stores 0, and false
        /// removes it.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.ComponentModel.Browsable(false)]
        public bool PenColorSpecified {
            get {
                return this._penColor != null;
            }
            set {
                if (value == (this._penColor == null)) {
                    this._penColor = value ? this.PenColor : ((int?)(null));
                }
            }
        }
        
        private bool ShouldSerializePenColor() {
            return this.PenColorSpecified;
        }
        
        private void ResetPenColor() {
            this.PenColorSpecified = false;
        }
        
        /// <summary>
        /// 笔迹ID
        /// [Client => Server(sending)]
        /// [Server(sending) => Client]
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(8, IsRequired=false, Name="stroke_id", DataFormat=ProtoBuf.DataFormat.ZigZag)]
        public long StrokeId {
            get {
                return this._strokeId ?? default(long);
            }
            set {
                this._strokeId = value;
            }
        }
        
        /// <summary>
        /// Same toggle rule: true on an absent id stores 0L, and false drops the id from the next
        /// serialisation.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.ComponentModel.Browsable(false)]
        public bool StrokeIdSpecified {
            get {
                return this._strokeId != null;
            }
            set {
                if (value == (this._strokeId == null)) {
                    this._strokeId = value ? this.StrokeId : ((long?)(null));
                }
            }
        }
        
        private bool ShouldSerializeStrokeId() {
            return this.StrokeIdSpecified;
        }
        
        private void ResetStrokeId() {
            this.StrokeIdSpecified = false;
        }
        
        /// <summary>
        /// 相关笔迹ID列表
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(9, Name="related_stroke_id", DataFormat=ProtoBuf.DataFormat.ZigZag)]
        public global::System.Collections.Generic.List<long> RelatedStrokeId {
            get {
                return this._relatedStrokeId;
            }
            set {
                this._relatedStrokeId = value;
            }
        }
        
        /// <summary>
        /// 平移向量
        /// 当笔迹为MOVE的时候有值
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(10, IsRequired=false, Name="displacement", DataFormat=ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(null)]
        public Tutor.Foundation.Proto.CommonProto.VectorProto Displacement {
            get {
                return this._displacement;
            }
            set {
                this._displacement = value;
            }
        }
        
        /// <summary>
        /// Lazily creates, then returns, the store that protobuf-net uses to keep unknown fields
        /// across a read and write.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        #region Explicitly Interface Implementation
        /// <summary>
        /// Builds a new List&lt;IPointProto&gt; on every call. Adding or removing through it leaves
        /// PenPoint unchanged, but the PointProto elements are shared, so editing one is visible
        /// here. If PenPoint was set to null, the List constructor throws ArgumentNullException.
        /// </summary>
        List<IPointProto> IStrokeProto.PenPoint{
            get {
                return new List<IPointProto>(this._penPoint);
            }
        }
        #endregion
    }
    
    /// <summary>
    /// 笔迹封裝結構，包括筆跡數據Cache（在切換到另一個頁面時，使上一頁的筆迹會被cache起來，“上一頁”的筆迹会被填充到這個結構裡作為下一次的Cache）
    /// 客户端不使用当前页的stroke_info，只使用StrokeProto
    /// </summary>
    [System.Serializable()]
    [ProtoBuf.ProtoContractAttribute(Name="StrokeInfoProto")]
    public class StrokeInfoProto : ProtoBuf.IExtensible, IStrokeInfoProto {
        
        /// <summary>
        /// Required, so it is always written, even when it is 0.
        /// </summary>
        private int _pageId;
        
        /// <summary>
        /// Starts empty; each StrokeProto is serialised as a nested message in list order.
        /// </summary>
        private global::System.Collections.Generic.List<StrokeProto> _stroke = new global::System.Collections.Generic.List<StrokeProto>();
        
        private ProtoBuf.IExtension extensionObject;
        
        [ProtoBuf.ProtoMemberAttribute(1, IsRequired=true, Name="page_id", DataFormat=ProtoBuf.DataFormat.ZigZag)]
        public int PageId {
            get {
                return this._pageId;
            }
            set {
                this._pageId = value;
            }
        }
        
        [ProtoBuf.ProtoMemberAttribute(2, Name="stroke", DataFormat=ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<StrokeProto> Stroke {
            get {
                return this._stroke;
            }
            set {
                this._stroke = value;
            }
        }
        
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        #region Explicitly Interface Implementation
        /// <summary>
        /// Builds a new List&lt;IStrokeProto&gt; over the same StrokeProto objects on each access,
        /// so keep the result rather than reading this in a loop. It reads through the Stroke
        /// property, so a Stroke set to null makes this throw.
        /// </summary>
        List<IStrokeProto> IStrokeInfoProto.Stroke{
            get {
                return new List<IStrokeProto>(this.Stroke);
            }
        }
        #endregion
    }
}
