/*
 * Defines the protobuf-net message types for pen strokes, the strokes on a page, a tree of
 * sections that holds pages and nested subsections, and circular role-play zones. Every optional
 * scalar or string uses the same pattern: a nullable backing field, a getter that falls back to a
 * default, a matching Specified flag, and ShouldSerialize/Reset methods that protobuf-net uses to
 * write the field only when it has been set. Interface members hand out newly built lists so that
 * callers don't change the message's own collections. SectionProto adds depth-first insertion of
 * pages and subsections into its tree; no other method depends on a call order.
 */
namespace Tutor.Foundation.Proto.SmallProto
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;
    using System.ComponentModel;
    
    using System.Xml.Serialization;
    using Tutor.Foundation.Interface;
    using Tutor.Foundation.Proto.CommonProto;
    using Tutor.Foundation.Proto.Interface;
    
    
    /// <summary>
    /// One stroke on a page: its pen settings, the pen and eraser point lists, its id, the ids of
    /// related strokes and an optional displacement.
    /// </summary>
    [Serializable(), ProtoContract(Name=@"StrokeProto")]
    public class StrokeProto : IExtensible, IStrokeProto
    {
        /// <summary>
        /// protobuf-net builds instances through this parameterless constructor when it
        /// deserializes.
        /// </summary>
        public StrokeProto() { }
        private int _strokeType;
        /// <summary>
        /// Required field 1 is written on every serialization, even when it is 0. TwosComplement is
        /// the plain varint encoding, so a negative value costs ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"stroke_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int StrokeType
        {
            get { return _strokeType; }
            set { _strokeType = value; }
        }
        private int _currentPageId;
        [ProtoMember(2, IsRequired = true, Name=@"current_page_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CurrentPageId
        {
            get { return _currentPageId; }
            set { _currentPageId = value; }
        }
        private int _userId;
        [ProtoMember(3, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// Null means field 4 is absent from the wire. Any set value, including 0, counts as
        /// present.
        /// </summary>
        private int? _penType;
        [ProtoMember(4, IsRequired = false, Name=@"pen_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PenType
        {
            // Returns 0 when the field is absent, so read PenTypeSpecified to tell "absent" apart
            // from an explicit 0.
            get { return _penType ?? default(int); }
            set { _penType = value; }
        }
        [XmlIgnore(), Browsable(false)]
        public bool PenTypeSpecified
        {
            get { return _penType != null; }
            set
            {
                // Acts only when the flag disagrees with the current state. Example: with _penType
                // null, setting true stores 0 (the getter's fallback), which then gets serialized.
                // Setting true while it holds 7 keeps 7, and setting false clears it to null.
                if (value == (_penType == null)) _penType = value ? this.PenType : (int?)null;
            }
        }
        /// <summary>
        /// protobuf-net finds these by naming convention through reflection, so they work while
        /// private. ShouldSerialize decides whether field 4 is written, and Reset clears it.
        /// </summary>
        private bool ShouldSerializePenType() { return PenTypeSpecified; }
        private void ResetPenType() { PenTypeSpecified = false; }
        
        /// <summary>
        /// Starts as an empty list, so deserialization appends into it and callers can add points
        /// without a null check. Each entry is written as its own field-5 message, and an empty
        /// list writes nothing.
        /// </summary>
        private System.Collections.Generic.List<PointProto> _penPoint = new System.Collections.Generic.List<PointProto>();
        [ProtoMember(5, Name=@"pen_point", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<PointProto> PenPoint
        {
            get { return _penPoint; }
            set { _penPoint = value; }
        }
        private System.Collections.Generic.List<PointProto> _eraserPoint = new System.Collections.Generic.List<PointProto>();

        /// <summary>
        /// Eraser points travel as repeated field 6, separate from the pen points. Only the pen
        /// list is exposed through IStrokeProto.
        /// </summary>
        [ProtoMember(6, Name=@"eraser_point", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<PointProto> EraserPoint
        {
            get { return _eraserPoint; }
            set { _eraserPoint = value; }
        }
        /// <summary>
        /// Same optional pattern as pen type. Reading gives 0 when no color was sent.
        /// </summary>
        private int? _penColor;
        [ProtoMember(7, IsRequired = false, Name=@"pen_color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PenColor
        {
            get { return _penColor ?? default(int); }
            set { _penColor = value; }
        }
        [XmlIgnore(), Browsable(false)]
        public bool PenColorSpecified
        {
            get { return _penColor != null; }
            set
            {
                if (value == (_penColor == null)) _penColor = value ? this.PenColor : (int?)null;
            }
        }
        private bool ShouldSerializePenColor() { return PenColorSpecified; }
        private void ResetPenColor() { PenColorSpecified = false; }
        /// <summary>
        /// Optional 64-bit id. StrokeId reads 0 when absent, so test StrokeIdSpecified before
        /// treating 0 as a real id.
        /// </summary>
        private long? _strokeId;
        [ProtoMember(8, IsRequired = false, Name=@"stroke_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long StrokeId
        {
            get { return _strokeId ?? default(long); }
            set { _strokeId = value; }
        }
        [XmlIgnore(), Browsable(false)]
        public bool StrokeIdSpecified
        {
            get { return _strokeId != null; }
            set
            {
                if (value == (_strokeId == null)) _strokeId = value ? this.StrokeId : (long?)null;
            }
        }
        private bool ShouldSerializeStrokeId() { return StrokeIdSpecified; }
        private void ResetStrokeId() { StrokeIdSpecified = false; }
        
        /// <summary>
        /// Repeated field 9 without IsPacked, so each id is written with its own tag. An empty list
        /// writes nothing.
        /// </summary>
        private System.Collections.Generic.List<long> _relatedStrokeId = new System.Collections.Generic.List<long>();
        [ProtoMember(9, Name=@"related_stroke_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public System.Collections.Generic.List<long> RelatedStrokeId
        {
            get { return _relatedStrokeId; }
            set { _relatedStrokeId = value; }
        }
        /// <summary>
        /// Null by default. A null reference is not written, and after reading, it stays null when
        /// field 10 was missing.
        /// </summary>
        private VectorProto _displacement = null;
        [ProtoMember(10, IsRequired = false, Name=@"displacement", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public VectorProto Displacement
        {
            get { return _displacement; }
            set { _displacement = value; }
        }
        /// <summary>
        /// Holds protobuf fields whose numbers this class does not declare.
        /// Extensible.GetExtensionObject creates the holder lazily, only when createIfMissing is
        /// true.
        /// </summary>
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #region Implementation of IStrokeProto

        /// <summary>
        /// Builds a new list over the same entries on each access, so adding to or removing from
        /// the result does not change PenPoint. The List constructor throws on null, so PenPoint
        /// must stay non-null.
        /// </summary>
        List<IPointProto> IStrokeProto.PenPoint { get { return new List<IPointProto>(PenPoint); } }

        #endregion
    }
    
    /// <summary>
    /// Groups the strokes that belong to one page, named by the required PageId.
    /// </summary>
    [Serializable(), ProtoContract(Name=@"StrokeInfoProto")]
    public class StrokeInfoProto : IExtensible, IStrokeInfoProto
    {
        public StrokeInfoProto() { }
        private int _pageId;
        [ProtoMember(1, IsRequired = true, Name=@"page_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int PageId
        {
            get { return _pageId; }
            set { _pageId = value; }
        }
        /// <summary>
        /// Repeated field 2, one nested StrokeProto message per stroke, kept in list order.
        /// </summary>
        private System.Collections.Generic.List<StrokeProto> _stroke = new System.Collections.Generic.List<StrokeProto>();
        [ProtoMember(2, Name=@"stroke", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<StrokeProto> Stroke
        {
            get { return _stroke; }
            set { _stroke = value; }
        }
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #region Implementation of IStrokeInfoProto

        /// <summary>
        /// Like StrokeProto's PenPoint view, each read returns a new list, so changes to its
        /// membership do not reach Stroke.
        /// </summary>
        List<IStrokeProto> IStrokeInfoProto.Stroke { get { return new List<IStrokeProto>(Stroke); } }

        #endregion
    }
    
    /// <summary>
    /// One node in a section tree. It owns its pages and nested subsections, and the same flat
    /// optional fields also back the app-box and speaking interfaces it implements.
    /// </summary>
    [Serializable(), ProtoContract(Name=@"SectionProto")]
    public class SectionProto : IExtensible, IAppBoxSection, ISectionProto, IAppBoxInfo, ISpeakingSection
    {
        public SectionProto() { }
        private int _id;
        [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _type;
        [ProtoMember(2, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }
        private string _name;
        [ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            // Returns "" when absent. An empty name and a missing name read the same here, and
            // NameSpecified tells them apart.
            get { return _name ?? "";}
            set { _name = value; }
        }
        [XmlIgnore(), Browsable(false)]
        public bool NameSpecified
        {
            get { return _name != null; }
            set
            {
                // Setting the flag true on a missing name stores "", so an empty string is then
                // written as field 3.
                if (value == (_name == null)) _name = value ? this.Name : null;
            }
        }
        private bool ShouldSerializeName() { return NameSpecified; }
        private void ResetName() { NameSpecified = false; }
        
        /// <summary>
        /// The pages directly under this section, in display order. InsertPageAfter searches this
        /// list before descending into subsections.
        /// </summary>
        private System.Collections.Generic.List<PageProto> _page = new System.Collections.Generic.List<PageProto>();
        [ProtoMember(4, Name=@"page", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<PageProto> Page
        {
            get { return _page; }
            set { _page = value; }
        }
        /// <summary>
        /// Subsections use this same type, so the tree can nest to any depth. Both insert methods
        /// walk it recursively.
        /// </summary>
        private System.Collections.Generic.List<SectionProto> _subsection = new System.Collections.Generic.List<SectionProto>();
        [ProtoMember(5, Name=@"subsection", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<SectionProto> Subsection
        {
            get { return _subsection; }
            set { _subsection = value; }
        }
        /// <summary>
        /// Optional string field 6, read as "" when absent.
        /// </summary>
        private string _imageId;
        [ProtoMember(6, IsRequired = false, Name=@"imageId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ImageId
        {
            get { return _imageId ?? "";}
            set { _imageId = value; }
        }
        [XmlIgnore(), Browsable(false)]
        public bool ImageIdSpecified
        {
            get { return _imageId != null; }
            set
            {
                if (value == (_imageId == null)) _imageId = value ? this.ImageId : null;
            }
        }
        private bool ShouldSerializeImageId() { return ImageIdSpecified; }
        private void ResetImageId() { ImageIdSpecified = false; }
        /// <summary>
        /// Optional text field 7, read as "" when absent, with the same Specified/Reset handling as
        /// Name.
        /// </summary>
        private string _speakingText;
        [ProtoMember(7, IsRequired = false, Name=@"speakingText", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string SpeakingText
        {
            get { return _speakingText ?? "";}
            set { _speakingText = value; }
        }
        [XmlIgnore(), Browsable(false)]
        public bool SpeakingTextSpecified
        {
            get { return _speakingText != null; }
            set
            {
                if (value == (_speakingText == null)) _speakingText = value ? this.SpeakingText : null;
            }
        }
        private bool ShouldSerializeSpeakingText() { return SpeakingTextSpecified; }
        private void ResetSpeakingText() { SpeakingTextSpecified = false; }
        /// <summary>
        /// Optional count field 8. It reads 0 when absent, which is the same as an explicit 0.
        /// </summary>
        private int? _optionCount;
        [ProtoMember(8, IsRequired = false, Name=@"optionCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int OptionCount
        {
            get { return _optionCount ?? default(int); }
            set { _optionCount = value; }
        }
        [XmlIgnore(), Browsable(false)]
        public bool OptionCountSpecified
        {
            get { return _optionCount != null; }
            set
            {
                if (value == (_optionCount == null)) _optionCount = value ? this.OptionCount : (int?)null;
            }
        }
        private bool ShouldSerializeOptionCount() { return OptionCountSpecified; }
        private void ResetOptionCount() { OptionCountSpecified = false; }
        /// <summary>
        /// Reads 0 when absent, which cannot be told apart from index 0 without checking
        /// CorrectOptionIndexSpecified.
        /// </summary>
        private int? _correctOptionIndex;
        [ProtoMember(9, IsRequired = false, Name=@"correctOptionIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CorrectOptionIndex
        {
            get { return _correctOptionIndex ?? default(int); }
            set { _correctOptionIndex = value; }
        }
        [XmlIgnore(), Browsable(false)]
        public bool CorrectOptionIndexSpecified
        {
            get { return _correctOptionIndex != null; }
            set
            {
                if (value == (_correctOptionIndex == null)) _correctOptionIndex = value ? this.CorrectOptionIndex : (int?)null;
            }
        }
        private bool ShouldSerializeCorrectOptionIndex() { return CorrectOptionIndexSpecified; }
        private void ResetCorrectOptionIndex() { CorrectOptionIndexSpecified = false; }
        /// <summary>
        /// Optional field 10, which reads 0 when absent.
        /// </summary>
        private int? _questionType;
        [ProtoMember(10, IsRequired = false, Name=@"questionType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int QuestionType
        {
            get { return _questionType ?? default(int); }
            set { _questionType = value; }
        }
        [XmlIgnore(), Browsable(false)]
        public bool QuestionTypeSpecified
        {
            get { return _questionType != null; }
            set
            {
                if (value == (_questionType == null)) _questionType = value ? this.QuestionType : (int?)null;
            }
        }
        private bool ShouldSerializeQuestionType() { return QuestionTypeSpecified; }
        private void ResetQuestionType() { QuestionTypeSpecified = false; }
        /// <summary>
        /// Optional field 11. AppId and AppVersion are independent, so either may be present
        /// without the other.
        /// </summary>
        private int? _appId;
        [ProtoMember(11, IsRequired = false, Name=@"appId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int AppId
        {
            get { return _appId ?? default(int); }
            set { _appId = value; }
        }
        [XmlIgnore(), Browsable(false)]
        public bool AppIdSpecified
        {
            get { return _appId != null; }
            set
            {
                if (value == (_appId == null)) _appId = value ? this.AppId : (int?)null;
            }
        }
        private bool ShouldSerializeAppId() { return AppIdSpecified; }
        private void ResetAppId() { AppIdSpecified = false; }
        /// <summary>
        /// Optional field 12, which reads 0 when absent.
        /// </summary>
        private int? _appVersion;
        [ProtoMember(12, IsRequired = false, Name=@"appVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int AppVersion
        {
            get { return _appVersion ?? default(int); }
            set { _appVersion = value; }
        }
        [XmlIgnore(), Browsable(false)]
        public bool AppVersionSpecified
        {
            get { return _appVersion != null; }
            set
            {
                if (value == (_appVersion == null)) _appVersion = value ? this.AppVersion : (int?)null;
            }
        }
        private bool ShouldSerializeAppVersion() { return AppVersionSpecified; }
        private void ResetAppVersion() { AppVersionSpecified = false; }
        /// <summary>
        /// Optional string field 13, read as "" when absent.
        /// </summary>
        private string _appConfigId;
        [ProtoMember(13, IsRequired = false, Name=@"appConfigId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string AppConfigId
        {
            get { return _appConfigId ?? "";}
            set { _appConfigId = value; }
        }
        [XmlIgnore(), Browsable(false)]
        public bool AppConfigIdSpecified
        {
            get { return _appConfigId != null; }
            set
            {
                if (value == (_appConfigId == null)) _appConfigId = value ? this.AppConfigId : null;
            }
        }
        private bool ShouldSerializeAppConfigId() { return AppConfigIdSpecified; }
        private void ResetAppConfigId() { AppConfigIdSpecified = false; }
        /// <summary>
        /// Optional string field 14, read as "" when absent.
        /// </summary>
        private string _appUrl;
        [ProtoMember(14, IsRequired = false, Name=@"appUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string AppUrl
        {
            get { return _appUrl ?? "";}
            set { _appUrl = value; }
        }
        [XmlIgnore(), Browsable(false)]
        public bool AppUrlSpecified
        {
            get { return _appUrl != null; }
            set
            {
                if (value == (_appUrl == null)) _appUrl = value ? this.AppUrl : null;
            }
        }
        private bool ShouldSerializeAppUrl() { return AppUrlSpecified; }
        private void ResetAppUrl() { AppUrlSpecified = false; }
        /// <summary>
        /// Optional string field 15, read as "" when absent.
        /// </summary>
        private string _appConfigUrl;
        [ProtoMember(15, IsRequired = false, Name=@"appConfigUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string AppConfigUrl
        {
            get { return _appConfigUrl ?? "";}
            set { _appConfigUrl = value; }
        }
        [XmlIgnore(), Browsable(false)]
        public bool AppConfigUrlSpecified
        {
            get { return _appConfigUrl != null; }
            set
            {
                if (value == (_appConfigUrl == null)) _appConfigUrl = value ? this.AppConfigUrl : null;
            }
        }
        private bool ShouldSerializeAppConfigUrl() { return AppConfigUrlSpecified; }
        private void ResetAppConfigUrl() { AppConfigUrlSpecified = false; }
        /// <summary>
        /// Repeated field 16 of zone messages, empty unless the sender included zones.
        /// </summary>
        private System.Collections.Generic.List<RolePlayZoneProto> _rolePlayZone = new System.Collections.Generic.List<RolePlayZoneProto>();
        [ProtoMember(16, Name=@"rolePlayZone", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<RolePlayZoneProto> RolePlayZone
        {
            get { return _rolePlayZone; }
            set { _rolePlayZone = value; }
        }
        /// <summary>
        /// Keeps the fields this class does not declare, so they are not lost on a read and
        /// rewrite. It is created only on request.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #region Implementation of ISectionProto

        /// <summary>
        /// Gives a new list of this section's direct pages only. Pages inside subsections are
        /// reached through SubsectionCopy.
        /// </summary>
        List<IPageProto> ISectionProto.PageCopy { get { return new List<IPageProto>(Page); } }

        /// <summary>
        /// Gives a new list of direct children only, so callers must recurse for deeper levels.
        /// </summary>
        List<ISectionProto> ISectionProto.SubsectionCopy { get { return new List<ISectionProto>(Subsection); } }

        /// <summary>
        /// Depth-first search: this section's own pages first, then each subsection in order,
        /// stopping at the first match. It returns false when no page anywhere below has the id.
        /// </summary>
        public bool InsertPageAfter(IInsertPageAfterProto insertProto)
        {
            if (Page.Count > 0)
            {
                for (int i = 0; i < Page.Count; i++)
                {
                    // Matches on page Id. If several pages share an id, the first in list order
                    // wins.
                    if (insertProto.CurrentPageId == Page[i].Id)
                    {
                        // Example: pages with ids [3, 5, 8] and CurrentPageId 5 match at i = 1,
                        // giving [3, 5, new, 8]. The cast throws InvalidCastException if the page
                        // is some other IPageProto type.
                        Page.Insert(i + 1, (PageProto) insertProto.Page);
                        return true;
                    }
                }
            }

            // Reached only when no direct page matched. Earlier subsections are searched fully
            // before later ones.
            if (Subsection.Count > 0)
            {
                foreach (SectionProto s in Subsection)
                {
                    if (s.InsertPageAfter(insertProto))
                    {
                        return true;
                    }
                }
            }
            // False here means that neither this section nor any descendant holds the target page.
            return false;
        }

        /// <summary>
        /// Places insertProto.Section under the section whose Id equals ParentId, either first or
        /// right after the sibling named by PreviousSiblingId. It returns whether it was placed.
        /// </summary>
        public bool InsertSubSection(IInsertSectionProto insertProto)
        {
            // A missing section, or a ParentId of 0 or less, is rejected before any search, so a
            // new top-level section can't be inserted this way.
            if (insertProto.Section == null || insertProto.ParentId <= 0)
            {
                return false;
            }
            // The current node is the parent, so it handles the insertion itself and does not
            // search its descendants.
            if (insertProto.ParentId == Id)
            {
                // A PreviousSiblingId of 0 or less means "first child", so the new section goes to
                // index 0 even when the list is empty.
                if (insertProto.PreviousSiblingId <= 0)
                {
                    Subsection.Insert(0, (SectionProto) insertProto.Section);
                    return true;
                }
                else
                {
                    // Linear search for the sibling among direct children only.
                    for (int i = 0; i < Subsection.Count; i++)
                    {
                        if (Subsection[i].Id == insertProto.PreviousSiblingId)
                        {
                            // Example: children ids [10, 20] and PreviousSiblingId 20 match at i =
                            // 1, so the new section is appended at index 2.
                            Subsection.Insert(i + 1, (SectionProto) insertProto.Section);
                            return true;
                        }
                    }
                }
            }
            else
            {
                // Not the parent, so each child subtree is tried in order, and the first that
                // reports success ends the search.
                bool found = false;
                foreach (SectionProto s in Subsection)
                {
                    // found is false before this line on every pass, so the OR only carries this
                    // call's result.
                    found |= s.InsertSubSection(insertProto);
                    if (found)
                    {
                        return true;
                    }
                }
                return found;
            }
            // Reached when this node was the parent but no direct child had PreviousSiblingId. The
            // section is then not inserted anywhere.
            return false;
        }

        #endregion
    }

    /// <summary>
    /// A circular zone whose centre and radius are stored as ratios, with an optional Index. All
    /// four fields are optional.
    /// </summary>
    [Serializable(), ProtoContract(Name = @"RolePlayZoneProto")]
    public class RolePlayZoneProto : IExtensible
    {
        /// <summary>
        /// Null means field 1 is absent. The getter then reads 0.0.
        /// </summary>
        private double? _centerXRatioToWidth;

        [ProtoMember(1, IsRequired = false, Name = @"centerXRatioToWidth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double CenterXRatioToWidth
        {
            get { return _centerXRatioToWidth ?? default(double); }
            set { _centerXRatioToWidth = value; }
        }

        [XmlIgnore(), Browsable(false)]
        public bool CenterXRatioToWidthSpecified
        {
            get { return _centerXRatioToWidth != null; }
            set
            {
                // Setting the flag true on a missing value stores 0.0, so an explicit zero is then
                // written.
                if (value == (_centerXRatioToWidth == null)) _centerXRatioToWidth = value ? this.CenterXRatioToWidth : (double?)null;
            }
        }

        private bool ShouldSerializeCenterXRatioToWidth() { return CenterXRatioToWidthSpecified; }
        private void ResetCenterXRatioToWidth() { CenterXRatioToWidthSpecified = false; }

        /// <summary>
        /// Optional field 2, with the same nullable pattern and a 0.0 fallback.
        /// </summary>
        private double? _centerYRatioToHight;

        [ProtoMember(2, IsRequired = false, Name = @"centerYRatioToHight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double CenterYRatioToHight
        {
            get { return _centerYRatioToHight ?? default(double); }
            set { _centerYRatioToHight = value; }
        }

        [XmlIgnore(), Browsable(false)]
        public bool CenterYRatioToHightSpecified
        {
            get { return _centerYRatioToHight != null; }
            set
            {
                if (value == (_centerYRatioToHight == null)) _centerYRatioToHight = value ? this.CenterYRatioToHight : (double?)null;
            }
        }

        private bool ShouldSerializeCenterYRatioToHight() { return CenterYRatioToHightSpecified; }
        private void ResetCenterYRatioToHight() { CenterYRatioToHightSpecified = false; }

        /// <summary>
        /// Optional field 3. Absent reads as 0.0, the same as a zero radius, so check
        /// RadiusRatioToWidthSpecified.
        /// </summary>
        private double? _radiusRatioToWidth;

        [ProtoMember(3, IsRequired = false, Name = @"radiusRatioToWidth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double RadiusRatioToWidth
        {
            get { return _radiusRatioToWidth ?? default(double); }
            set { _radiusRatioToWidth = value; }
        }

        [XmlIgnore(), Browsable(false)]
        public bool RadiusRatioToWidthSpecified
        {
            get { return _radiusRatioToWidth != null; }
            set
            {
                if (value == (_radiusRatioToWidth == null)) _radiusRatioToWidth = value ? this.RadiusRatioToWidth : (double?)null;
            }
        }

        private bool ShouldSerializeRadiusRatioToWidth() { return RadiusRatioToWidthSpecified; }
        private void ResetRadiusRatioToWidth() { RadiusRatioToWidthSpecified = false; }

        /// <summary>
        /// Optional int field 4, which reads 0 when absent.
        /// </summary>
        private int? _index;

        [ProtoMember(4, IsRequired = false, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Index
        {
            get { return _index ?? default(int); }
            set { _index = value; }
        }

        [XmlIgnore(), Browsable(false)]
        public bool IndexSpecified
        {
            get { return _index != null; }
            set
            {
                if (value == (_index == null)) _index = value ? this.Index : (int?)null;
            }
        }

        private bool ShouldSerializeIndex() { return IndexSpecified; }
        private void ResetIndex() { IndexSpecified = false; }

        /// <summary>
        /// Keeps the undeclared fields received with this zone, and is created lazily like in the
        /// other messages.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
