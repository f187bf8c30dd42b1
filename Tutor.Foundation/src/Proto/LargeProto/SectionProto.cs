/*
 * Holds one node of a section tree as a protobuf-net message: a section carries its own pages,
 * nested subsections of the same type, and many optional scalar fields. Each optional field has a
 * nullable backing value, a getter that substitutes "" or 0 when unset, an XSpecified flag, and
 * ShouldSerializeX and ResetX hooks, so only fields that were set are written. InsertPageAfter and
 * InsertSubSection walk the tree depth-first from the node they are called on. They change the
 * first matching node's lists in place and report whether any node took the insert.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.LargeProto
{
    /// <summary>
    /// Id and Type are required and always written, even when zero; every other scalar is optional,
    /// and pages, subsections and the two int lists are repeated fields that may be empty.
    /// </summary>
    [ProtoContract(Name = @"SectionProto")]
    [global::System.Serializable]
    public class SectionProto : IExtensible, ISpeakingSection, ISectionProto, IAppBoxSection, IAppBoxInfo
    {
        private int _id;

        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _type;

        [ProtoMember(2, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private string _name;

        [ProtoMember(3, IsRequired = false, Name = @"name", DataFormat = DataFormat.Default)]
        public string Name
        {
            // An unset name reads as "" rather than null, so this getter cannot tell unset from
            // empty; NameSpecified can.
            get { return _name ?? ""; }
            set { _name = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool NameSpecified
        {
            get { return _name != null; }
            set
            {
                // Acts only when the requested state differs from the current one. Example: on an
                // unset name, NameSpecified = true stores "" (the getter's fallback) and the field
                // becomes present. On a name of "Intro", false clears it to null, while true
                // leaves it as is.
                if (value == (_name == null))
                {
                    _name = value ? this.Name : (string) null;
                }
            }
        }

        /// <summary>
        /// protobuf-net calls this to decide whether to write field 3, so an unset name stays off
        /// the wire.
        /// </summary>
        private bool ShouldSerializeName()
        {
            return NameSpecified;
        }

        private void ResetName()
        {
            // Clears the value through NameSpecified, returning the field to the unset,
            // not-serialized state.
            NameSpecified = false;
        }

        /// <summary>
        /// Starts empty so InsertPageAfter can read Count on a fresh or deserialized section;
        /// assigning null through the setter would make that read throw.
        /// </summary>
        private List<PageProto> _page = new List<PageProto>();

        [ProtoMember(4, Name = @"page", DataFormat = DataFormat.Default)]
        public List<PageProto> Page
        {
            get { return _page; }
            set { _page = value; }
        }

        /// <summary>
        /// Children of the same type form the recursive tree that both insert methods descend.
        /// </summary>
        private List<SectionProto> _subsection = new List<SectionProto>();

        [ProtoMember(5, Name = @"subsection", DataFormat = DataFormat.Default)]
        public List<SectionProto> Subsection
        {
            get { return _subsection; }
            set { _subsection = value; }
        }

        private string _imageId;

        [ProtoMember(6, IsRequired = false, Name = @"image_id", DataFormat = DataFormat.Default)]
        public string ImageId
        {
            // Same fallback as Name: unset reads as "" and is left out when serializing.
            get { return _imageId ?? ""; }
            set { _imageId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ImageIdSpecified
        {
            get { return _imageId != null; }
            set
            {
                if (value == (_imageId == null))
                {
                    // Turning the flag on for an unset image id stores "", so an empty string is
                    // then written as field 6.
                    _imageId = value ? this.ImageId : (string) null;
                }
            }
        }

        private bool ShouldSerializeImageId()
        {
            return ImageIdSpecified;
        }

        private void ResetImageId()
        {
            ImageIdSpecified = false;
        }

        /// <summary>
        /// Nullable so that a 0 actually sent can be told apart from an absent field.
        /// </summary>
        private int? _keypointId;

        [ProtoMember(7, IsRequired = false, Name = @"keypoint_id", DataFormat = DataFormat.TwosComplement)]
        public int KeypointId
        {
            // Unset reads as 0; KeypointIdSpecified tells whether 0 was really present.
            get { return _keypointId ?? default(int); }
            set { _keypointId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool KeypointIdSpecified
        {
            get { return _keypointId != null; }
            set
            {
                // Example: with _keypointId null, setting the flag true stores 0 and field 7 is
                // then written as 0; with 12 stored, setting it false drops the 12.
                if (value == (_keypointId == null))
                    _keypointId = value ? this.KeypointId : (int?) null;
            }
        }

        private bool ShouldSerializeKeypointId()
        {
            return KeypointIdSpecified;
        }

        private void ResetKeypointId()
        {
            KeypointIdSpecified = false;
        }

        private int? _questionRole;

        [ProtoMember(8, IsRequired = false, Name = @"question_role", DataFormat = DataFormat.TwosComplement)]
        public int QuestionRole
        {
            // Unset reads as 0, the same as an explicit 0; QuestionRoleSpecified separates the
            // two.
            get { return _questionRole ?? default(int); }
            set { _questionRole = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool QuestionRoleSpecified
        {
            get { return _questionRole != null; }
            set
            {
                // As with the other int fields, turning the flag on for an unset value stores 0,
                // not any earlier value.
                if (value == (_questionRole == null))
                    _questionRole = value ? this.QuestionRole : (int?) null;
            }
        }

        private bool ShouldSerializeQuestionRole()
        {
            return QuestionRoleSpecified;
        }

        private void ResetQuestionRole()
        {
            QuestionRoleSpecified = false;
        }

        private int? _questionId;

        [ProtoMember(9, IsRequired = false, Name = @"question_id", DataFormat = DataFormat.TwosComplement)]
        public int QuestionId
        {
            // Unset reads as 0; when this section has a question, the id must be checked with
            // QuestionIdSpecified before 0 is trusted.
            get { return _questionId ?? default(int); }
            set { _questionId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool QuestionIdSpecified
        {
            get { return _questionId != null; }
            set
            {
                if (value == (_questionId == null))
                    _questionId = value ? this.QuestionId : (int?) null;
            }
        }

        private bool ShouldSerializeQuestionId()
        {
            return QuestionIdSpecified;
        }

        private void ResetQuestionId()
        {
            QuestionIdSpecified = false;
        }

        private string _resourceId;

        [ProtoMember(10, IsRequired = false, Name = @"resource_id", DataFormat = DataFormat.Default)]
        public string ResourceId
        {
            get { return _resourceId ?? ""; }
            set { _resourceId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ResourceIdSpecified
        {
            get { return _resourceId != null; }
            set
            {
                // Marking an unset ResourceId as specified stores "", so an empty field 10 gets
                // serialized.
                if (value == (_resourceId == null))
                {
                    _resourceId = value ? this.ResourceId : (string) null;
                }
            }
        }

        private bool ShouldSerializeResourceId()
        {
            return ResourceIdSpecified;
        }

        private void ResetResourceId()
        {
            ResourceIdSpecified = false;
        }

        private string _editorResourceId;

        [ProtoMember(11, IsRequired = false, Name = @"editor_resource_id", DataFormat = DataFormat.Default)]
        public string EditorResourceId
        {
            // Separate from ResourceId, with its own presence flag; setting one does not touch the
            // other.
            get { return _editorResourceId ?? ""; }
            set { _editorResourceId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool EditorResourceIdSpecified
        {
            get { return _editorResourceId != null; }
            set
            {
                if (value == (_editorResourceId == null))
                {
                    _editorResourceId = value ? this.EditorResourceId : (string) null;
                }
            }
        }

        private bool ShouldSerializeEditorResourceId()
        {
            return EditorResourceIdSpecified;
        }

        private void ResetEditorResourceId()
        {
            EditorResourceIdSpecified = false;
        }

        private int? _layout;

        [ProtoMember(12, IsRequired = false, Name = @"layout", DataFormat = DataFormat.TwosComplement)]
        public int Layout
        {
            // Unset reads as 0, so a layout of 0 and no layout look the same through this getter.
            get { return _layout ?? default(int); }
            set { _layout = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool LayoutSpecified
        {
            get { return _layout != null; }
            set
            {
                if (value == (_layout == null))
                    _layout = value ? this.Layout : (int?) null;
            }
        }

        private bool ShouldSerializeLayout()
        {
            return LayoutSpecified;
        }

        private void ResetLayout()
        {
            LayoutSpecified = false;
        }

        private string _definedName;
        [ProtoMember(13, IsRequired = false, Name = @"defined_name", DataFormat = DataFormat.Default)]
        public string DefinedName
        {
            get { return _definedName ?? ""; }
            set { _definedName = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool DefinedNameSpecified
        {
            get { return _definedName != null; }
            set
            {
                if (value == (_definedName == null))
                {
                    // Same toggle rule as the other strings: true on an unset value stores "",
                    // false on a set value clears it to null.
                    _definedName = value ? this.DefinedName : (string)null;
                }
            }
        }
        /// <summary>
        /// Compact form of the same serialize and reset pair used by the other optional fields.
        /// </summary>
        private bool ShouldSerializeDefinedName() { return DefinedNameSpecified; }
        private void ResetDefinedName() { DefinedNameSpecified = false; }

        private int? _paperId;

        /// <summary>
        /// TwosComplement writes the int as a plain varint, so a negative id takes ten bytes on the
        /// wire.
        /// </summary>
        [ProtoMember(14, IsRequired = false, Name = @"paperId", DataFormat = DataFormat.TwosComplement)]
        public int PaperId
        {
            get { return _paperId ?? default(int); }
            set { _paperId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool PaperIdSpecified
        {
            get { return _paperId != null; }
            set
            {
                // Example: with _paperId null, setting the flag true stores 0; with 5 stored,
                // setting it true again leaves 5.
                if (value == (_paperId == null))
                    _paperId = value ? this.PaperId : (int?)null;
            }
        }
        private bool ShouldSerializePaperId() { return PaperIdSpecified; }
        private void ResetPaperId() { PaperIdSpecified = false; }

        private int? _materialId;

        [ProtoMember(15, IsRequired = false, Name = @"materialId", DataFormat = DataFormat.TwosComplement)]
        public int MaterialId
        {
            get { return _materialId ?? default(int); }
            set { _materialId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool MaterialIdSpecified
        {
            get { return _materialId != null; }
            set
            {
                // Same toggle rule as PaperId: only a change of state touches the backing value.
                if (value == (_materialId == null))
                    _materialId = value ? this.MaterialId : (int?)null;
            }
        }
        private bool ShouldSerializeMaterialId() { return MaterialIdSpecified; }
        private void ResetMaterialId() { MaterialIdSpecified = false; }

        /// <summary>
        /// Repeated int field written with one tag per element, because IsPacked is not set; an
        /// empty list writes nothing.
        /// </summary>
        private List<int> _questionIds = new List<int>();

        [ProtoMember(16, Name = @"questionIds", DataFormat = DataFormat.TwosComplement)]
        public List<int> QuestionIds
        {
            get { return _questionIds; }
            set { _questionIds = value; }
        }

        /// <summary>
        /// Kept as its own list; nothing in this class ties its length or order to QuestionIds.
        /// </summary>
        private List<int> _questionPaperIndexes = new List<int>();

        [ProtoMember(17, Name = @"questionPaperIndexes", DataFormat = DataFormat.TwosComplement)]
        public List<int> QuestionPaperIndexes
        {
            get { return _questionPaperIndexes; }
            set { _questionPaperIndexes = value; }
        }

        private string _audioId;

        [ProtoMember(18, IsRequired = false, Name = @"audioId", DataFormat = DataFormat.Default)]
        public string AudioId
        {
            get { return _audioId ?? ""; }
            set { _audioId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool AudioIdSpecified
        {
            get { return _audioId != null; }
            set
            {
                // Turning the flag on for an unset audio id stores "", which is then written as
                // field 18.
                if (value == (_audioId == null))
                    _audioId = value ? this.AudioId : (string) null;
            }
        }

        private bool ShouldSerializeAudioId()
        {
            return AudioIdSpecified;
        }

        private void ResetAudioId()
        {
            AudioIdSpecified = false;
        }

        /// <summary>
        /// bool? so an explicit false can be told apart from an absent field.
        /// </summary>
        private bool? _belongToQuiz;

        [ProtoMember(19, IsRequired = false, Name = @"belongToQuiz", DataFormat = DataFormat.Default)]
        public bool BelongToQuiz
        {
            get { return _belongToQuiz ?? default(bool); }
            set { _belongToQuiz = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool BelongToQuizSpecified
        {
            get { return _belongToQuiz != null; }
            set
            {
                // Example: on an unset flag, BelongToQuizSpecified = true stores false, so false
                // is then written as field 19.
                if (value == (_belongToQuiz == null))
                    _belongToQuiz = value ? this.BelongToQuiz : (bool?) null;
            }
        }

        private bool ShouldSerializeBelongToQuiz()
        {
            return BelongToQuizSpecified;
        }

        private void ResetBelongToQuiz()
        {
            BelongToQuizSpecified = false;
        }

        private int? _quizType;

        [ProtoMember(20, IsRequired = false, Name = @"quizType", DataFormat = DataFormat.TwosComplement)]
        public int QuizType
        {
            // Unset reads as 0; QuizTypeSpecified shows whether a quiz type was sent at all.
            get { return _quizType ?? default(int); }
            set { _quizType = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool QuizTypeSpecified
        {
            get { return _quizType != null; }
            set
            {
                if (value == (_quizType == null))
                    _quizType = value ? this.QuizType : (int?) null;
            }
        }

        private bool ShouldSerializeQuizType()
        {
            return QuizTypeSpecified;
        }

        private void ResetQuizType()
        {
            QuizTypeSpecified = false;
        }

        private int? _questionType;

        [ProtoMember(21, IsRequired = false, Name = @"questionType", DataFormat = DataFormat.TwosComplement)]
        public int QuestionType
        {
            get { return _questionType ?? default(int); }
            set { _questionType = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool QuestionTypeSpecified
        {
            get { return _questionType != null; }
            set
            {
                if (value == (_questionType == null))
                    _questionType = value ? this.QuestionType : (int?) null;
            }
        }

        private bool ShouldSerializeQuestionType()
        {
            return QuestionTypeSpecified;
        }

        private void ResetQuestionType()
        {
            QuestionTypeSpecified = false;
        }

        private int? _optionCount;

        [ProtoMember(22, IsRequired = false, Name = @"optionCount", DataFormat = DataFormat.TwosComplement)]
        public int OptionCount
        {
            // Unset reads as 0, which is the same as a count of zero unless OptionCountSpecified
            // is checked.
            get { return _optionCount ?? default(int); }
            set { _optionCount = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool OptionCountSpecified
        {
            get { return _optionCount != null; }
            set
            {
                if (value == (_optionCount == null))
                    _optionCount = value ? this.OptionCount : (int?) null;
            }
        }

        private bool ShouldSerializeOptionCount()
        {
            return OptionCountSpecified;
        }

        private void ResetOptionCount()
        {
            OptionCountSpecified = false;
        }

        private int? _appId;

        [ProtoMember(23, IsRequired = false, Name = @"appId", DataFormat = DataFormat.TwosComplement)]
        public int AppId
        {
            // Unset reads as 0; AppIdSpecified tells a real 0 apart from no app.
            get { return _appId ?? default(int); }
            set { _appId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool AppIdSpecified
        {
            get { return _appId != null; }
            set
            {
                if (value == (_appId == null))
                    _appId = value ? this.AppId : (int?) null;
            }
        }

        private bool ShouldSerializeAppId()
        {
            return AppIdSpecified;
        }

        private void ResetAppId()
        {
            AppIdSpecified = false;
        }

        private int? _appVersion;

        [ProtoMember(24, IsRequired = false, Name = @"appVersion", DataFormat = DataFormat.TwosComplement)]
        public int AppVersion
        {
            // Stored as a plain int with the same unset-to-0 fallback as AppId.
            get { return _appVersion ?? default(int); }
            set { _appVersion = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool AppVersionSpecified
        {
            get { return _appVersion != null; }
            set
            {
                if (value == (_appVersion == null))
                    _appVersion = value ? this.AppVersion : (int?) null;
            }
        }

        private bool ShouldSerializeAppVersion()
        {
            return AppVersionSpecified;
        }

        private void ResetAppVersion()
        {
            AppVersionSpecified = false;
        }

        private string _appConfigId;

        [ProtoMember(25, IsRequired = false, Name = @"appConfigId", DataFormat = DataFormat.Default)]
        public string AppConfigId
        {
            get { return _appConfigId ?? ""; }
            set { _appConfigId = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool AppConfigIdSpecified
        {
            get { return _appConfigId != null; }
            set
            {
                if (value == (_appConfigId == null))
                {
                    // Marking an unset config id as specified stores "", which is then written as
                    // field 25.
                    _appConfigId = value ? this.AppConfigId : (string) null;
                }
            }
        }

        private bool ShouldSerializeAppConfigId()
        {
            return AppConfigIdSpecified;
        }

        private void ResetAppConfigId()
        {
            AppConfigIdSpecified = false;
        }

        private string _appUrl;

        [ProtoMember(26, IsRequired = false, Name = @"appUrl", DataFormat = DataFormat.Default)]
        public string AppUrl
        {
            get { return _appUrl ?? ""; }
            set { _appUrl = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool AppUrlSpecified
        {
            get { return _appUrl != null; }
            set
            {
                if (value == (_appUrl == null))
                {
                    // Same toggle rule: true on null stores "", false on a set value clears it.
                    _appUrl = value ? this.AppUrl : (string) null;
                }
            }
        }

        private bool ShouldSerializeAppUrl()
        {
            return AppUrlSpecified;
        }

        private void ResetAppUrl()
        {
            AppUrlSpecified = false;
        }

        private string _appConfigUrl;

        [ProtoMember(27, IsRequired = false, Name = @"appConfigUrl", DataFormat = DataFormat.Default)]
        public string AppConfigUrl
        {
            get { return _appConfigUrl ?? ""; }
            set { _appConfigUrl = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool AppConfigUrlSpecified
        {
            get { return _appConfigUrl != null; }
            set
            {
                if (value == (_appConfigUrl == null))
                {
                    _appConfigUrl = value ? this.AppConfigUrl : (string) null;
                }
            }
        }

        private bool ShouldSerializeAppConfigUrl()
        {
            return AppConfigUrlSpecified;
        }

        private void ResetAppConfigUrl()
        {
            AppConfigUrlSpecified = false;
        }

        private string _speakingText;

        [ProtoMember(28, IsRequired = false, Name = @"speakingText", DataFormat = DataFormat.Default)]
        public string SpeakingText
        {
            // An unset speaking text reads as ""; SpeakingTextSpecified tells whether any text was
            // sent.
            get { return _speakingText ?? ""; }
            set { _speakingText = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool SpeakingTextSpecified
        {
            get { return _speakingText != null; }
            set
            {
                if (value == (_speakingText == null))
                {
                    _speakingText = value ? this.SpeakingText : (string) null;
                }
            }
        }

        private bool ShouldSerializeSpeakingText()
        {
            return SpeakingTextSpecified;
        }

        private void ResetSpeakingText()
        {
            SpeakingTextSpecified = false;
        }

        /// <summary>
        /// Lazily created by Extensible.GetExtensionObject to hold fields this contract does not
        /// declare.
        /// </summary>
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        /// <summary>
        /// Shallow copies: reordering or adding to the returned lists does not touch _page or
        /// _subsection, though the page and section objects are shared.
        /// </summary>
        List<IPageProto> ISectionProto.PageCopy
        {
            get { return new List<IPageProto>(_page); }
        }

        List<ISectionProto> ISectionProto.SubsectionCopy
        {
            get { return new List<ISectionProto>(_subsection); }
        }

        /// <summary>
        /// Finds the page whose Id equals CurrentPageId, first among this section's own pages and
        /// then in each subsection recursively in list order, and inserts Page right after it.
        /// Returns false if no page in the subtree matches. Example: pages [4, 7, 9] with
        /// CurrentPageId 7 become [4, 7, new, 9].
        /// </summary>
        public bool InsertPageAfter(IInsertPageAfterProto insertProto)
        {
            // The Count checks only skip empty loops; the result is the same without them.
            if (_page.Count > 0)
            {
                for (var index = 0; index < _page.Count; index++)
                {
                    var pageProto = _page[index];
                    if (insertProto.CurrentPageId == pageProto.Id)
                    {
                        // Page must be a PageProto, since the cast throws InvalidCastException for
                        // any other IPageProto. When the match is the last page, index + 1 equals
                        // Count and the new page is appended.
                        _page.Insert(index + 1, (PageProto)insertProto.Page);
                        return true;
                    }
                }
            }
            if (_subsection.Count > 0)
            {
                // The first subtree that succeeds ends the search, so with duplicate page ids only
                // the earliest match in depth-first order receives the page.
                foreach (var sectionProto in _subsection)
                {
                    if (sectionProto.InsertPageAfter(insertProto))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Places a new section under the node whose Id equals ParentId, checking this node first
        /// and then its subsections depth-first. Returns true once the section is inserted and
        /// false if nothing matched.
        /// </summary>
        public bool InsertSubSection(IInsertSectionProto insertProto)
        {
            // A missing section or a ParentId of zero or less is rejected before any search, so
            // ids at or below zero can never act as a parent.
            if (insertProto.Section == null || insertProto.ParentId <= 0) return false;
            if (insertProto.ParentId == Id)
            {
                if (insertProto.PreviousSiblingId <= 0)
                {
                    // The same instance is linked in, so later changes to it appear in the tree.
                    _subsection.Insert(0, (SectionProto)insertProto.Section);
                    return true;
                }
                // Example: children [3, 5, 8] with PreviousSiblingId 5 become [3, 5, new, 8]; 8
                // instead appends at the end.
                for (var index = 0; index < _subsection.Count; index++)
                {
                    var sectionProto = _subsection[index];
                    if (sectionProto.Id == insertProto.PreviousSiblingId)
                    {
                        _subsection.Insert(index + 1, (SectionProto)insertProto.Section);
                        return true;
                    }
                }
            }
            else
            {
                // Recurses only when this node is not the parent; the first subsection that
                // accepts the insert ends the search.
                foreach (var sectionProto in _subsection)
                {
                    if (sectionProto.InsertSubSection(insertProto))
                    {
                        return true;
                    }
                }
                return false;
            }
            // Reached when this node is the parent but none of its children has PreviousSiblingId.
            // The search stops here without looking deeper, and nothing is inserted.
            return false;
        }
    }
}
