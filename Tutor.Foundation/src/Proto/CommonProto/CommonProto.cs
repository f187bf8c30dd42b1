/*
 * Defines protobuf-net message contracts for sign-in state, team sign-in updates, full-attendance
 * settings and state, lasso open/close/state, points, vectors, and widget keys and events. Each
 * optional scalar is stored in a nullable field so that "not set" can be told apart from a zero or
 * false value. The public getter falls back to the type's default, the XxxSpecified property
 * reports presence, and the ShouldSerializeXxx/ResetXxx pair follows the naming pattern
 * protobuf-net uses to decide whether a member is written. Repeated fields are lists that start
 * empty. WidgetEventProto carries an arbitrary object as UTF-8 JSON bytes: InitPayload writes it
 * and XiaoSpeakingWidgetEvent reads it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using Newtonsoft.Json;
using ProtoBuf;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Util;

namespace Tutor.Foundation.Proto.CommonProto
{
    [global::System.Serializable, ProtoContract(Name=@"SignInStateProto"), ProtoLogging(new[] { "State" })]
    public partial class SignInStateProto : global::ProtoBuf.IExtensible
    {
        // Null means the state was never set or was cleared. It is distinct from an explicit 0,
        // which is still written to the wire.
        private int? _state;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int State
        {
            // Returns 0 when unset, so a reader can't tell an absent state from an explicit 0 here
            // and must check StateSpecified.
            get { return _state ?? default(int); }
            set { _state = value; }
        }
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool StateSpecified
		{
			get { return _state != null; }
			// Acts only when the requested presence differs from the current one. Setting true on
			// an unset field stores State, which is the default 0, so it becomes present with
			// value 0. Setting false clears the field. Setting true when the value is already 5
			// changes nothing.
			set { if (value == (_state == null)) _state = value ? this.State : (int?)null; }
		}
		// ShouldSerialize and Reset follow protobuf-net's naming convention, so the field is
		// written only while a value is present.
		private bool ShouldSerializeState() { return StateSpecified; }
		private void ResetState() { StateSpecified = false; }

        // Holds any extension data for this message. Extensible.GetExtensionObject creates it on
        // demand only when createIfMissing is true, and otherwise it stays null.
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, ProtoContract(Name = @"TeamSignInUpdatedProto")]
    public partial class TeamSignInUpdatedProto : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// An unset team id reads as 0 through TeamId. TeamIdSpecified is the only way to tell it
        /// apart from team 0.
        /// </summary>
        private int? _teamId;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"teamId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int TeamId
        {
            get { return _teamId ?? default(int); }
            set { _teamId = value; }
        }
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool TeamIdSpecified
		{
			get { return _teamId != null; }
			// Same presence toggle as the other optional fields: turning presence on stores 0, and
			// turning it off drops the value.
			set { if (value == (_teamId == null)) _teamId = value ? this.TeamId : (int?)null; }
		}
		private bool ShouldSerializeTeamId() { return TeamIdSpecified; }
		private void ResetTeamId() { TeamIdSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

        [global::System.Serializable, ProtoContract(Name=@"FullAttendanceConfigProto")]
    public partial class FullAttendanceConfigProto : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A nullable bool, so an explicit false is still written and differs from "not sent".
        /// Without a value, Open reads as false.
        /// </summary>
        private bool? _open;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"open", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Open
        {
            get { return _open ?? default(bool); }
            set { _open = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool OpenSpecified
        {
            get { return _open != null; }
            set { if (value == (_open == null)) _open = value ? this.Open : (bool?)null; }
        }
        private bool ShouldSerializeOpen() { return OpenSpecified; }
        private void ResetOpen() { OpenSpecified = false; }

        /// <summary>
        /// Field number 2. It is independent of Open: either flag can be present while the other is
        /// absent.
        /// </summary>
        private bool? _rankSupported;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"rankSupported", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool RankSupported
        {
            get { return _rankSupported ?? default(bool); }
            set { _rankSupported = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool RankSupportedSpecified
        {
            get { return _rankSupported != null; }
            // Turning presence on for an unset flag stores false, not true.
            set { if (value == (_rankSupported == null)) _rankSupported = value ? this.RankSupported : (bool?)null; }
        }
        private bool ShouldSerializeRankSupported() { return RankSupportedSpecified; }
        private void ResetRankSupported() { RankSupportedSpecified = false; }

        /// <summary>
        /// Extension storage for FullAttendanceConfigProto, created lazily like in the other
        /// messages.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  [global::System.Serializable, ProtoContract(Name=@"FullAttendanceStateProto"), ProtoLogging(new[] { "State" })]
    public partial class FullAttendanceStateProto : global::ProtoBuf.IExtensible
    {
        // Raw wire value of the attendance state. Status gives the typed view of it.
        private int? _state;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int State
        {
            get { return _state ?? default(int); }
            set { _state = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool StateSpecified
        {
            get { return _state != null; }
            // Same presence toggle: turning presence on for an unset state stores 0.
            set { if (value == (_state == null)) _state = value ? this.State : (int?)null; }
        }
        private bool ShouldSerializeState() { return StateSpecified; }
        private void ResetState() { StateSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        // Casts the raw integer straight to the enum. Any number, including one with no named
        // member, passes through unchanged, and an unset state yields (FullAttendanceState)0.
        public FullAttendanceState Status => (FullAttendanceState) State;
    }
    
    [global::System.Serializable, ProtoContract(Name=@"CloseFullAttendanceRankProto")]
    public partial class CloseFullAttendanceRankProto : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This message declares no fields, so only its type carries meaning. The extension object
        /// is its only state.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, ProtoContract(Name=@"OpenLassoProto")]
    public partial class OpenLassoProto : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Field 1 of OpenLassoProto, encoded as a varint; unset reads as 0.
        /// </summary>
        private long? _lassoId;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"lassoId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long LassoId
        {
            get { return _lassoId ?? default(long); }
            set { _lassoId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool LassoIdSpecified
        {
            get { return _lassoId != null; }
            set { if (value == (_lassoId == null)) _lassoId = value ? this.LassoId : (long?)null; }
        }
        private bool ShouldSerializeLassoId() { return LassoIdSpecified; }
        private void ResetLassoId() { LassoIdSpecified = false; }

        /// <summary>
        /// Field 2. This page id is kept separately from the lasso id, and either can be present
        /// alone.
        /// </summary>
        private int? _pageId;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"pageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PageId
        {
            get { return _pageId ?? default(int); }
            set { _pageId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool PageIdSpecified
        {
            get { return _pageId != null; }
            set { if (value == (_pageId == null)) _pageId = value ? this.PageId : (int?)null; }
        }
        private bool ShouldSerializePageId() { return PageIdSpecified; }
        private void ResetPageId() { PageIdSpecified = false; }

        /// <summary>
        /// Repeated field 3. It starts as an empty list so callers can Add points without creating
        /// it first. An empty list writes nothing to the wire.
        /// </summary>
        private List<PointProto> _point = new List<PointProto>();
        [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"point", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PointProto> Point
        {
            get { return _point; }
            set { _point = value; }
        }
        /// <summary>
        /// Repeated field 4 of stroke ids, each written as a varint. Like Point, it starts empty.
        /// </summary>
        private List<long> _strokeId = new List<long>();
        [global::ProtoBuf.ProtoMemberAttribute(4, Name=@"strokeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<long> StrokeId
        {
            get { return _strokeId; }
            set { _strokeId = value; }
        }
      /// <summary>
      /// Extension storage for OpenLassoProto, created only when requested.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
     }
    
    [global::System.Serializable, ProtoContract(Name=@"CloseLassoProto")]
    public partial class CloseLassoProto : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// CloseLassoProto carries only the lasso id. An unset id reads as 0.
        /// </summary>
        private long? _lassoId;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"lassoId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long LassoId
        {
            get { return _lassoId ?? default(long); }
            set { _lassoId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool LassoIdSpecified
        {
            get { return _lassoId != null; }
            // Turning presence on for an unset id stores 0L.
            set { if (value == (_lassoId == null)) _lassoId = value ? this.LassoId : (long?)null; }
        }
        private bool ShouldSerializeLassoId() { return LassoIdSpecified; }
        private void ResetLassoId() { LassoIdSpecified = false; }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
  [global::System.Serializable, ProtoContract(Name=@"LassoStateProto")]
    public partial class LassoStateProto : global::ProtoBuf.IExtensible, ILassoStateProto
    {
        /// <summary>
        /// Field numbers here differ from OpenLassoProto: available is 1, so lassoId, pageId, point
        /// and strokeId move to 2 through 5.
        /// </summary>
        private bool? _available;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"available", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Available
        {
            get { return _available ?? default(bool); }
            set { _available = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool AvailableSpecified
        {
            get { return _available != null; }
            // Turning presence on for an unset flag stores false.
            set { if (value == (_available == null)) _available = value ? this.Available : (bool?)null; }
        }
        private bool ShouldSerializeAvailable() { return AvailableSpecified; }
        private void ResetAvailable() { AvailableSpecified = false; }

        private long? _lassoId;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"lassoId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long LassoId
        {
            // Returns 0 when the lasso id was never received.
            get { return _lassoId ?? default(long); }
            set { _lassoId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool LassoIdSpecified
        {
            get { return _lassoId != null; }
            set { if (value == (_lassoId == null)) _lassoId = value ? this.LassoId : (long?)null; }
        }
        private bool ShouldSerializeLassoId() { return LassoIdSpecified; }
        private void ResetLassoId() { LassoIdSpecified = false; }

        private int? _pageId;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"pageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PageId
        {
            // Returns 0 when no page was sent. PageIdSpecified distinguishes that from page 0.
            get { return _pageId ?? default(int); }
            set { _pageId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool PageIdSpecified
        {
            get { return _pageId != null; }
            set { if (value == (_pageId == null)) _pageId = value ? this.PageId : (int?)null; }
        }
        private bool ShouldSerializePageId() { return PageIdSpecified; }
        private void ResetPageId() { PageIdSpecified = false; }

        /// <summary>
        /// Repeated points of the lasso outline. They start empty and are exposed through the
        /// interface as a copy.
        /// </summary>
        private List<PointProto> _point = new List<PointProto>();
        [global::ProtoBuf.ProtoMemberAttribute(4, Name=@"point", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PointProto> Point
        {
            get { return _point; }
            set { _point = value; }
        }
        /// <summary>
        /// The List constructor copies the points into a new list on every call. Adding to or
        /// removing from the returned list doesn't change Point, but the PointProto objects inside
        /// are shared.
        /// </summary>
        List<IPointProto> ILassoStateProto.Point => new List<IPointProto>(this.Point);

        /// <summary>
        /// Repeated field 5. It starts empty and is read and written directly, with no copy.
        /// </summary>
        private List<long> _strokeId = new List<long>();
        [global::ProtoBuf.ProtoMemberAttribute(5, Name=@"strokeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<long> StrokeId
        {
            get { return _strokeId; }
            set { _strokeId = value; }
        }
        /// <summary>
        /// Extension storage for LassoStateProto, created only when requested.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, ProtoContract(Name=@"PointProto")]
    public partial class PointProto : global::ProtoBuf.IExtensible,IPointProto
    {
        /// <summary>
        /// X and Y are plain floats marked required, so they have no Specified flag and are always
        /// written. FixedSize encodes each as 4 bytes. An object that was never assigned writes 0
        /// for both.
        /// </summary>
        private float _x;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float X
        {
            get { return _x; }
            set { _x = value; }
        }

        private float _y;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float Y
        {
            get { return _y; }
            set { _y = value; }
        }

        /// <summary>
        /// Width, unlike X and Y, is optional. An unset width reads as 0 and is not written.
        /// </summary>
        private float? _width;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"width", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float Width
        {
            get { return _width ?? default(float); }
            set { _width = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool WidthSpecified
        {
            get { return _width != null; }
            // Turning presence on for an unset width stores 0f.
            set { if (value == (_width == null)) _width = value ? this.Width : (float?)null; }
        }
        private bool ShouldSerializeWidth() { return WidthSpecified; }
        private void ResetWidth() { WidthSpecified = false; }

        /// <summary>
        /// Extension storage for PointProto, created only when requested.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, ProtoContract(Name=@"VectorProto")]
    public partial class VectorProto : global::ProtoBuf.IExtensible
    {
            /// <summary>
            /// Unlike PointProto, both coordinates here are optional. A vector can carry just one
            /// of them, and the missing one reads as 0.
            /// </summary>
            private float? _x;
            [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            public float X
            {
                get { return _x ?? default(float); }
                set { _x = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool XSpecified
            {
                get { return _x != null; }
                // Turning presence on for an unset coordinate stores 0f.
                set { if (value == (_x == null)) _x = value ? this.X : (float?)null; }
            }
            private bool ShouldSerializeX() { return XSpecified; }
            private void ResetX() { XSpecified = false; }

            private float? _y;
            [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            public float Y
            {
                get { return _y ?? default(float); }
                set { _y = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool YSpecified
            {
                get { return _y != null; }
                // Same toggle for Y: presence on stores 0f, presence off drops the value.
                set { if (value == (_y == null)) _y = value ? this.Y : (float?)null; }
            }
            private bool ShouldSerializeY() { return YSpecified; }
            private void ResetY() { YSpecified = false; }

            /// <summary>
            /// Extension storage for VectorProto, created only when requested.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    

    [global::System.Serializable, ProtoContract(Name=@"WidgetKeyProto")]
    public partial class WidgetKeyProto : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Together with WidgetId, this forms the identity used by Equals and GetHashCode.
        /// </summary>
        private int? _orgId;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"orgId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int OrgId
        {
            get { return _orgId ?? default(int); }
            set { _orgId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool OrgIdSpecified
        {
            get { return _orgId != null; }
            // Turning presence on for an unset organisation id stores 0.
            set { if (value == (_orgId == null)) _orgId = value ? this.OrgId : (int?)null; }
        }
        private bool ShouldSerializeOrgId() { return OrgIdSpecified; }
        private void ResetOrgId() { OrgIdSpecified = false; }

        /// <summary>
        /// Second half of the key. An unset value reads as 0 and compares equal to an explicit 0.
        /// </summary>
        private int? _widgetId;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"widgetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int WidgetId
        {
            get { return _widgetId ?? default(int); }
            set { _widgetId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool WidgetIdSpecified
        {
            get { return _widgetId != null; }
            set { if (value == (_widgetId == null)) _widgetId = value ? this.WidgetId : (int?)null; }
        }
        private bool ShouldSerializeWidgetId() { return WidgetIdSpecified; }
        private void ResetWidgetId() { WidgetIdSpecified = false; }

        /// <summary>
        /// Extension storage for WidgetKeyProto, created only when requested.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Equality is by value: two keys match when OrgId and WidgetId read the same. Presence
        /// flags and extension data are ignored, so an unset OrgId equals an explicit 0. A null
        /// argument or a different type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            WidgetKeyProto b = obj as WidgetKeyProto;
            if (b == null)
            {
                return false;
            }
            return this.OrgId == b.OrgId && this.WidgetId == b.WidgetId;
        }

        public override int GetHashCode()
        {
            // Uses the same two getters as Equals, so equal keys always hash alike.
            // int.GetHashCode returns the value itself, so OrgId 3 with WidgetId 5 gives 3 ^ 5 =
            // 6. The swapped key, OrgId 5 with WidgetId 3, also gives 6.
            return this.OrgId.GetHashCode() ^ this.WidgetId.GetHashCode();
        }
    }

    [global::System.Serializable, ProtoContract(Name=@"WidgetEventProto")]
    public partial class WidgetEventProto : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A nested message, so absence is plain null with no Specified flag.
        /// XiaoSpeakingWidgetEvent needs it to be set.
        /// </summary>
        private WidgetKeyProto _key;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public WidgetKeyProto Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

    /// <summary>
    /// Event type as a raw integer. An unset type reads as 0.
    /// </summary>
    private int? _type;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Type
        {
            get { return _type ?? default(int); }
            set { _type = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool TypeSpecified
        {
            get { return _type != null; }
            // Turning presence on for an unset type stores 0.
            set { if (value == (_type == null)) _type = value ? this.Type : (int?)null; }
        }
        private bool ShouldSerializeType() { return TypeSpecified; }
        private void ResetType() { TypeSpecified = false; }

            /// <summary>
            /// Opaque bytes whose meaning depends on Key. InitPayload fills them with UTF-8 JSON.
            /// </summary>
            private byte[] _payload;
            [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"payload", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public byte[] Payload
            {
                get
                {
                    return _payload;
                }
                set
                {
                    _payload = value;
                }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool PayloadSpecified
            {
                get        { return _payload != null; }
                // Presence here is just a non-null array. Setting true on a null payload assigns
                // this.Payload, which is still null, so only false has an effect: it drops the
                // bytes.
                set        { if (value == (_payload == null)) _payload = value ? this.Payload : (byte[])null; }
            }
            private bool ShouldSerializePayload() { return PayloadSpecified; }
            private void ResetPayload() { PayloadSpecified = false; }
            /// <summary>
            /// Extension storage for WidgetEventProto, created only when requested.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            
            /// <summary>
            /// Field 4, declared after the extension members. An unset page id reads as 0.
            /// </summary>
            private int? _pageId;
            [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = @"pageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int PageId
            {
                get { return _pageId ?? default(int); }
                set { _pageId = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool PageIdSpecified
            {
                get { return _pageId != null; }
                // Turning presence on for an unset page id stores 0.
                set { if (value == (_pageId == null)) _pageId = value ? this.PageId : (int?)null; }
            }
            private bool ShouldSerializePageId() { return PageIdSpecified; }
            private void ResetPageId() { PageIdSpecified = false; }

            /// <summary>
            /// Decodes the payload only when Key equals WidgetHelper.XiaoSpeakingWidgetKey, by
            /// OrgId and WidgetId through WidgetKeyProto.Equals; otherwise it returns null. Key
            /// must be non-null, because Equals is called on it. On a match, Payload must be
            /// non-null, because Encoding.GetString rejects a null array.
            /// </summary>
            public XiaoSpeakingWidgetEventVo XiaoSpeakingWidgetEvent()
            {
                if (Key.Equals(WidgetHelper.XiaoSpeakingWidgetKey))
                {
                    // Reverses InitPayload: decodes the bytes as UTF-8 into text, then JsonHelper
                    // turns the JSON into the value object.
                    return JsonHelper.StringToObject<XiaoSpeakingWidgetEventVo>(Encoding.UTF8.GetString(Payload));
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Serialises obj to compact JSON with no indentation, through JsonHelper with
            /// Newtonsoft's Formatting.None, and stores its UTF-8 bytes as the payload. Any earlier
            /// payload is replaced. Key and Type are left as they are, so the caller sets them for
            /// the reader to recognise the event.
            /// </summary>
            public void InitPayload(object obj)
            {
                string json = JsonHelper.ObjectToString(obj, Formatting.None);
                Payload = Encoding.UTF8.GetBytes(json);
            }
        }
    }
