/*
 * Defines protobuf-net message contracts for a class session: courseware with sections, pages with
 * ink strokes, start and end requests and replies for a class or an exercise, room snapshots and
 * chat messages. Properties map to numbered wire fields through ProtoMember tags. Each class keeps
 * unknown fields in an extension object, so they survive a read and rewrite. Optional scalars sit
 * in nullable backing fields, with a Specified flag and ShouldSerialize/Reset methods that
 * protobuf-net finds by name, so an unset field is left off the wire. Only KeynoteInfoProto has
 * behaviour: it merges section updates by Id and finds the current page's section.
 */
namespace Tutor.Foundation.Proto.TutorProto
{
    /// <summary>
    /// 课件信息
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"KeynoteInfoProto")]
    public class KeynoteInfoProto : global::Tutor.Foundation.Proto.Interface.IKeynoteInfoProto, global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Not a ProtoMember, so this map is never serialized and starts empty after every
        /// deserialization.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<int, Tutor.Foundation.Proto.Interface.ISectionProto> _dictionaryPageToSections;

        /// <summary>
        /// Created on first read, so callers never get null. Each later call returns the same
        /// dictionary, which all callers share.
        /// </summary>
        public global::System.Collections.Generic.Dictionary<int, Tutor.Foundation.Proto.Interface.ISectionProto> PageToSections
        {
            get { return _dictionaryPageToSections ?? (_dictionaryPageToSections = new System.Collections.Generic.Dictionary<int, Tutor.Foundation.Proto.Interface.ISectionProto>()); }
        }

        /// <summary>
        /// Builds a new list on every read. It holds the same SectionProto objects as Section, so
        /// changing an element changes the real section, while adding or removing items leaves
        /// Section unchanged. If Section was set to null, the List constructor throws
        /// ArgumentNullException.
        /// </summary>
        private global::System.Collections.Generic.List<Tutor.Foundation.Proto.Interface.ISectionProto> SectionCopy
        {
            get { return new global::System.Collections.Generic.List<Proto.Interface.ISectionProto>(Section); }
        }

        /// <summary>
        /// Backing list for PagesCopy. It has no ProtoMember, so it is never written to the wire.
        /// </summary>
        private System.Collections.Generic.List<Tutor.Foundation.Proto.Interface.IPageProto> _pages;
        /// <summary>
        /// Explicit interface member, so code that holds only IKeynoteInfoProto gets the same
        /// per-call copy as the private property.
        /// </summary>
        System.Collections.Generic.List<Tutor.Foundation.Proto.Interface.ISectionProto> Tutor.Foundation.Proto.Interface.IKeynoteInfoProto.SectionCopy
        {
            get { return SectionCopy; }
        }

        /// <summary>
        /// Despite the name, this returns one cached list, created empty on first access. Each
        /// caller gets the same instance and sees the others' changes.
        /// </summary>
        public System.Collections.Generic.List<Tutor.Foundation.Proto.Interface.IPageProto> PagesCopy
        {
            get { return _pages ?? (_pages = new System.Collections.Generic.List<Tutor.Foundation.Proto.Interface.IPageProto>()); }
        }

        /// <summary>
        /// Merges incoming section data into existing sections that have the same Id. It does not
        /// add or remove sections. Once every incoming section is handled, it calls FetchPages once
        /// on this object.
        /// </summary>
        public void UpdateSections(Proto.Interface.IUpdateSectionProto proto)
        {
            // A null proto throws NullReferenceException here, before any section is touched.
            foreach (var newSection in proto.Section)
            {
                // Iterates a fresh snapshot for every incoming section, so UpdateSection can
                // change Section without breaking this loop. The cost is one list copy per
                // incoming section. For example, 3 incoming sections against 10 existing ones make
                // 3 copies and up to 30 Id checks.
                foreach (var section in SectionCopy)
                {
                    // Only the first section with a matching Id is updated. An incoming section
                    // whose Id matches none is silently dropped. The cast below always succeeds
                    // because the copy comes from a List<SectionProto>.
                    if (section.Id == newSection.Id)
                    {
                        ((SectionProto)section).UpdateSection(newSection);
                        break;
                    }
                }
            }
            // Called once, after all merges, so it sees the fully updated section list.
            global::Tutor.Foundation.Proto.Interface.KeynoteInfoExtension.FetchPages(this);
        }

        /// <summary>
        /// Passes CurrentPageId to the shared lookup and casts the result. An explicit cast of null
        /// gives null, so a page with no section returns null instead of throwing.
        /// </summary>
        public SectionProto GetCurrentSection()
        {
            return (SectionProto)global::Tutor.Foundation.Proto.Interface.KeynoteInfoExtension.GetSectionByPageId(this, CurrentPageId);
        }
        
        /// <summary>
        /// Starts as an empty list, so a message that carries no section entries still reads back
        /// as an empty list, not null.
        /// </summary>
        private global::System.Collections.Generic.List<SectionProto> _section = new global::System.Collections.Generic.List<SectionProto>();

        /// <summary>
        /// Required field 1. TwosComplement is plain varint encoding, so a negative Id takes ten
        /// bytes on the wire.
        /// </summary>
        private int _id;

        /// <summary>
        /// 课件Id
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// GetCurrentSection reads this value. Required field 2, so it is written even when it is
        /// 0.
        /// </summary>
        private int _currentPageId;

        /// <summary>
        /// 当前页Id
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"current_page_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CurrentPageId
        {
            get { return _currentPageId; }
            set { _currentPageId = value; }
        }

        /// <summary>
        /// 章节列表
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"section", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<SectionProto> Section
        {
            get { return _section; }
            // The setter accepts any list, including null. A null here makes SectionCopy,
            // UpdateSections and the proto writer fail later instead of at assignment.
            set { _section = value; }
        }
        /// <summary>
        /// protobuf-net stores fields with unknown tags here, so data from a newer schema is kept
        /// and written out again. Most classes below repeat this pattern.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// 页信息
    /// </summary>
    [global::System.Serializable]
    [System.Diagnostics.DebuggerDisplay("PageId = {Id}")]
    [global::ProtoBuf.ProtoContract(Name=@"PageProto")]
    public class PageProto : global::Tutor.Foundation.Proto.Interface.IPageProto, global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Local-only list behind IPageProto.WidgetConfig. It has no ProtoMember, so widget configs
        /// added here are never serialized.
        /// </summary>
        private System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.WidgetConfigProto> _stubWidgetConfig;
        
        /// <summary>
        /// Created on first access and then reused, so repeated reads through the interface return
        /// the same list.
        /// </summary>
        System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.WidgetConfigProto> Tutor.Foundation.Proto.Interface.IPageProto.WidgetConfig
        {
            get { return _stubWidgetConfig ?? (_stubWidgetConfig = new System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.WidgetConfigProto>()); }
        }

        /// <summary>
        /// Required field 1. The DebuggerDisplay attribute on the class shows this value in the
        /// debugger.
        /// </summary>
        private int _id;

        /// <summary>
        /// 页Id
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Required field 2. It is a plain int, so any value is accepted and written.
        /// </summary>
        private int _type;

        /// <summary>
        /// 页类型
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// Null means the optional field 3 is absent. That is the only state in which the field is
        /// left off the wire.
        /// </summary>
        private string _resourceId;

        /// <summary>
        /// 资源Id
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"resource_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ResourceId
        {
            // Never returns null. When the field is absent, it returns a fixed fallback instead,
            // so callers cannot detect absence from this value and must check ResourceIdSpecified.
            get { return _resourceId ?? ""; }
            set { _resourceId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ResourceIdSpecified
        {
          get { return _resourceId != null; }
          // Acts only when the requested presence differs from the current one. Setting true while
          // null stores the getter's fallback, so the field becomes present and is written.
          // Setting false while present sets null. Any other call does nothing.
          set { if (value == (_resourceId== null)) _resourceId = value ? this.ResourceId : (string)null; }
        }
        /// <summary>
        /// protobuf-net calls ShouldSerialize and Reset methods by their name pattern. Making them
        /// private hides them from other code without stopping serialization.
        /// </summary>
        private bool ShouldSerializeResourceId() { return ResourceIdSpecified; }
        private void ResetResourceId() { ResourceIdSpecified = false; }

        /// <summary>
        /// Null means field 4 is absent. The getter turns that into 0, so 0 is ambiguous without
        /// ResourceIndexSpecified.
        /// </summary>
        private int? _resourceIndex;

        /// <summary>
        /// 资源索引
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"resource_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ResourceIndex
        {
            // For example, a message with no resource_index and one with resource_index = 0 both
            // give 0 here. Only ResourceIndexSpecified tells them apart.
            get { return _resourceIndex ?? default(int); }
            set { _resourceIndex = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ResourceIndexSpecified
        {
          get { return _resourceIndex != null; }
          // For example, with _resourceIndex null, setting true stores 0 and sets the flag. With
          // _resourceIndex 5, setting true does nothing and setting false clears it to null, which
          // drops the 5.
          set { if (value == (_resourceIndex== null)) _resourceIndex = value ? this.ResourceIndex : (int?)null; }
        }
        private bool ShouldSerializeResourceIndex() { return ResourceIndexSpecified; }
        private void ResetResourceIndex() { ResourceIndexSpecified = false; }
        
        /// <summary>
        /// Repeated field 5. It starts empty, and protobuf-net appends each decoded stroke to this
        /// list.
        /// </summary>
        private global::System.Collections.Generic.List<StrokeProto> _stroke = new global::System.Collections.Generic.List<StrokeProto>();

        /// <summary>
        /// 笔迹
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name=@"stroke", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<StrokeProto> Stroke
        {
            get { return _stroke; }
            set { _stroke = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// 笔迹信息
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name=@"StrokeProto")]
    public class StrokeProto : global::Tutor.Foundation.Proto.Interface.IStrokeProto, global::ProtoBuf.IExtensible
    {

        public global::Tutor.Foundation.Proto.CommonProto.VectorProto Displacement { get; }

        /// <summary>
        /// Returns a new list on every read. Adding or removing points through IStrokeProto never
        /// changes the serialized PenPoint list, but the point objects are shared.
        /// </summary>
        System.Collections.Generic.List<Tutor.Foundation.Proto.Interface.IPointProto> Tutor.Foundation.Proto.Interface.IStrokeProto.PenPoint
        {
            get { return new global::System.Collections.Generic.List<Tutor.Foundation.Proto.Interface.IPointProto>(PenPoint); }
        }

        /// <summary>
        /// Required field 1. Its meaning is set by the code that reads the stroke, not here.
        /// </summary>
        private int _strokeType;

        /// <summary>
        /// 笔迹类型
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"stroke_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int StrokeType
        {
            get { return _strokeType; }
            set { _strokeType = value; }
        }
        /// <summary>
        /// Required field 2. It sits on each stroke as well as on KeynoteInfoProto, so a stroke
        /// names its own page.
        /// </summary>
        private int _currentPageId;

        /// <summary>
        /// 当前页Id
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"current_page_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CurrentPageId
        {
            get { return _currentPageId; }
            set { _currentPageId = value; }
        }
        /// <summary>
        /// Required field 3, written even when 0.
        /// </summary>
        private int _userId;

        /// <summary>
        /// 用户Id
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// Optional field 4 that follows the nullable pattern. PenType returns 0 when absent, so
        /// check PenTypeSpecified to tell absence from 0.
        /// </summary>
        private int? _penType;
        
        /// <summary>
        /// 笔的类型
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"pen_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PenType
        {
            get { return _penType ?? default(int); }
            set { _penType = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool PenTypeSpecified
        {
          get { return _penType != null; }
          set { if (value == (_penType== null)) _penType = value ? this.PenType : (int?)null; }
        }
        private bool ShouldSerializePenType() { return PenTypeSpecified; }
        private void ResetPenType() { PenTypeSpecified = false; }
    
        /// <summary>
        /// Repeated field 5, kept in the order the points arrive. Its default is an empty list, not
        /// null.
        /// </summary>
        private global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto> _penPoint = new global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto>();

        /// <summary>
        /// 笔尖轨迹
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name=@"pen_point", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto> PenPoint
        {
            get { return _penPoint; }
            set { _penPoint = value; }
        }
        /// <summary>
        /// Repeated field 6, independent of PenPoint. One stroke can carry both lists.
        /// </summary>
        private global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto> _eraserPoint = new global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto>();

        /// <summary>
        /// 橡皮轨迹
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, Name=@"eraser_point", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Tutor.Foundation.Proto.CommonProto.PointProto> EraserPoint
        {
            get { return _eraserPoint; }
            set { _eraserPoint = value; }
        }
        /// <summary>
        /// Optional field 7. An int color that is absent reads as 0, so PenColorSpecified must be
        /// checked before treating 0 as a real color.
        /// </summary>
        private int? _penColor;

        /// <summary>
        /// 笔的颜色
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"pen_color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PenColor
        {
            get { return _penColor ?? default(int); }
            set { _penColor = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool PenColorSpecified
        {
          get { return _penColor != null; }
          set { if (value == (_penColor== null)) _penColor = value ? this.PenColor : (int?)null; }
        }
        private bool ShouldSerializePenColor() { return PenColorSpecified; }
        private void ResetPenColor() { PenColorSpecified = false; }
        
        /// <summary>
        /// Optional 64-bit field 8. Absent reads as 0 through StrokeId, and StrokeIdSpecified tells
        /// the two apart.
        /// </summary>
        private long? _strokeId;

        /// <summary>
        /// 笔迹Id
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"stroke_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long StrokeId
        {
            get { return _strokeId ?? default(long); }
            set { _strokeId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool StrokeIdSpecified
        {
          get { return _strokeId != null; }
          // Same presence rule as the other Specified setters: turning it on while null stores 0L.
          // Turning it off discards the stored Id.
          set { if (value == (_strokeId== null)) _strokeId = value ? this.StrokeId : (long?)null; }
        }
        private bool ShouldSerializeStrokeId() { return StrokeIdSpecified; }
        private void ResetStrokeId() { StrokeIdSpecified = false; }
        
        /// <summary>
        /// Repeated field 9 of 64-bit ids, starting empty. It is not marked packed, so each id gets
        /// its own tag on the wire.
        /// </summary>
        private global::System.Collections.Generic.List<long> _relatedStrokeId = new global::System.Collections.Generic.List<long>();

        /// <summary>
        /// 关联的笔迹Id
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, Name=@"related_stroke_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> RelatedStrokeId
        {
            get { return _relatedStrokeId; }
            set { _relatedStrokeId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// 开始上课
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name=@"StartClassProto"), ProtoLogging]
    public class StartClassProto : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// protobuf-net needs a parameterless constructor to create the object when decoding.
        /// </summary>
        public StartClassProto() {}
        
        /// <summary>
        /// Optional field 1. When unset, nothing is written and StartTime reads as 0.
        /// </summary>
        private long? _startTime;

        /// <summary>
        /// 上课时间
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long StartTime
        {
            get { return _startTime ?? default(long); }
            set { _startTime = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool StartTimeSpecified
        {
          get { return _startTime != null; }
          set { if (value == (_startTime== null)) _startTime = value ? this.StartTime : (long?)null; }
        }
        private bool ShouldSerializeStartTime() { return StartTimeSpecified; }
        private void ResetStartTime() { StartTimeSpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// 结束上课
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name=@"EndClassProto")]
    [ProtoLogging]
    public class EndClassProto : global::ProtoBuf.IExtensible
    {
        public EndClassProto() {}
        
        /// <summary>
        /// A nullable bool gives three states: absent, false and true. AutoEnd folds absent into
        /// false, so AutoEndSpecified is the only way to tell absent from an explicit false.
        /// </summary>
        private bool? _autoEnd;

        /// <summary>
        /// 是否为自动结束
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"auto_end", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool AutoEnd
        {
            get { return _autoEnd ?? default(bool); }
            set { _autoEnd = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool AutoEndSpecified
        {
          get { return _autoEnd != null; }
          // For example, with _autoEnd null, setting the flag true stores false and makes the
          // field present. With _autoEnd true, setting it false clears the value back to null.
          set { if (value == (_autoEnd== null)) _autoEnd = value ? this.AutoEnd : (bool?)null; }
        }
        private bool ShouldSerializeAutoEnd() { return AutoEndSpecified; }
        private void ResetAutoEnd() { AutoEndSpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// 开始做题
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name=@"StartExerciseProto")]
    [ProtoLogging]
    public class StartExerciseProto : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Declares no fields. Apart from any extension data, an instance serializes to an empty
        /// payload.
        /// </summary>
        public StartExerciseProto() {}
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    }
  
    /// <summary>
    /// 结束做题
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name=@"EndExerciseProto")]
    [ProtoLogging]
    public class EndExerciseProto : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Also declares no fields, so only the message type itself sets it apart from
        /// StartExerciseProto.
        /// </summary>
        public EndExerciseProto() {}
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    }

    /// <summary>
    /// 房间快照
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name=@"RoomSnapshotProto")]
    public class RoomSnapshotProto : global::ProtoBuf.IExtensible
    {
        public RoomSnapshotProto() {}
        
        /// <summary>
        /// A nested message. A null reference is left off the wire, and DefaultValue(null) marks
        /// null as this member's default.
        /// </summary>
        private RoomInfoProto _roomInfo;

        /// <summary>
        /// 房间信息
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"room_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RoomInfoProto RoomInfo
        {
            get { return _roomInfo; }
            set { _roomInfo = value; }
        }
        /// <summary>
        /// Optional bool field 2. Reset reads as false both when it is absent and when it is
        /// explicitly false.
        /// </summary>
        private bool? _reset;

        /// <summary>
        /// 是否为重置标记
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"reset", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Reset
        {
            get { return _reset ?? default(bool); }
            set { _reset = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ResetSpecified
        {
          get { return _reset != null; }
          set { if (value == (_reset== null)) _reset = value ? this.Reset : (bool?)null; }
        }
        private bool ShouldSerializeReset() { return ResetSpecified; }
        /// <summary>
        /// This name follows the Reset-plus-member-name pattern, applied to a member that is itself
        /// called Reset.
        /// </summary>
        private void ResetReset() { ResetSpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// 聊天框里的消息
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name=@"SendMessageProto")]
    public class SendMessageProto : global::ProtoBuf.IExtensible
    {
        public SendMessageProto() {}
        
        /// <summary>
        /// Required field 1. It is always written, even when it is 0.
        /// </summary>
        private int _userId;

        /// <summary>
        /// 发送者UserId
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// Required string field 2. Unlike PageProto.ResourceId, the getter returns null when it
        /// was never set. It has no Specified pair, so its presence is not tracked separately.
        /// </summary>
        private string _content;

        /// <summary>
        /// 消息内容
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }

        /// <summary>
        /// Optional field 3. SendMessageResultProto.RequestId carries the same value back, so the
        /// sender can match a reply to its request.
        /// </summary>
        private int? _requestId;

        /// <summary>
        /// 请求Id
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"request_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RequestId
        {
            get { return _requestId ?? default(int); }
            set { _requestId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool RequestIdSpecified
        {
          get { return _requestId != null; }
          set { if (value == (_requestId== null)) _requestId = value ? this.RequestId : (int?)null; }
        }
        private bool ShouldSerializeRequestId() { return RequestIdSpecified; }
        private void ResetRequestId() { RequestIdSpecified = false; }
        /// <summary>
        /// Optional field 4. When absent it reads as 0, so MessageIdSpecified must be checked
        /// first.
        /// </summary>
        private int? _messageId;

        /// <summary>
        /// 消息Id
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"message_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int MessageId
        {
            get { return _messageId ?? default(int); }
            set { _messageId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool MessageIdSpecified
        {
          get { return _messageId != null; }
          set { if (value == (_messageId== null)) _messageId = value ? this.MessageId : (int?)null; }
        }
        private bool ShouldSerializeMessageId() { return MessageIdSpecified; }
        private void ResetMessageId() { MessageIdSpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// 聊天框里的消息的回复
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name=@"SendMessageResultProto")]
    public class SendMessageResultProto : global::ProtoBuf.IExtensible
    {
        public SendMessageResultProto() {}
        
        /// <summary>
        /// Required here, unlike the optional RequestId in SendMessageProto. A reply always carries
        /// a value, and it is 0 when the request had none.
        /// </summary>
        private int _requestId;

        /// <summary>
        /// 初始消息中的request_id
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"request_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RequestId
        {
            get { return _requestId; }
            set { _requestId = value; }
        }
        /// <summary>
        /// Required result code. This class does not interpret its values.
        /// </summary>
        private int _result;

        /// <summary>
        /// 返回码
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// Optional message Id field 3. It uses the same nullable and Specified pattern as
        /// SendMessageProto.MessageId.
        /// </summary>
        private int? _messageId;

        /// <summary>
        /// 消息Id
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"message_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int MessageId
        {
            get { return _messageId ?? default(int); }
            set { _messageId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool MessageIdSpecified
        {
          get { return _messageId != null; }
          set { if (value == (_messageId== null)) _messageId = value ? this.MessageId : (int?)null; }
        }
        private bool ShouldSerializeMessageId() { return MessageIdSpecified; }
        private void ResetMessageId() { MessageIdSpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// 上课反馈
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name=@"StartClassResultProto")]
    public class StartClassResultProto : global::ProtoBuf.IExtensible
    {
        public StartClassResultProto() {}
        
        /// <summary>
        /// Required result code field 1. It is written even when it is 0.
        /// </summary>
        private int _result;

        /// <summary>
        /// 返回码
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }
        /// <summary>
        /// Optional field 2. When absent it reads as 0, and StartTimeSpecified separates that from
        /// an explicit 0.
        /// </summary>
        private long? _startTime;

        /// <summary>
        /// 开始上课时间
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long StartTime
        {
            get { return _startTime ?? default(long); }
            set { _startTime = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool StartTimeSpecified
        {
          get { return _startTime != null; }
          set { if (value == (_startTime== null)) _startTime = value ? this.StartTime : (long?)null; }
        }
        private bool ShouldSerializeStartTime() { return StartTimeSpecified; }
        private void ResetStartTime() { StartTimeSpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// 结束上课反馈
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name=@"EndClassResultProto")]
    public class EndClassResultProto : global::ProtoBuf.IExtensible
    {
        public EndClassResultProto() {}
        
        /// <summary>
        /// Required result code and the only field besides extension data.
        /// </summary>
        private int _result;

        /// <summary>
        /// 返回码
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// 开始做题反馈
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name=@"StartExerciseResultProto")]
    public class StartExerciseResultProto : global::ProtoBuf.IExtensible
    {
        public StartExerciseResultProto() {}
        
        /// <summary>
        /// Required result code field 1, the only declared field.
        /// </summary>
        private int _result;

        /// <summary>
        /// 返回码
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// 结束做题反馈
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name=@"EndExerciseResultProto")]
    public class EndExerciseResultProto : global::ProtoBuf.IExtensible
    {
        public EndExerciseResultProto() {}
        
        /// <summary>
        /// Required result code field 1, the same shape as EndClassResultProto but a separate
        /// message type.
        /// </summary>
        private int _result;

        /// <summary>
        /// 返回码
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Same extension mechanism as the other messages: it keeps unknown fields from a newer
        /// sender.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
