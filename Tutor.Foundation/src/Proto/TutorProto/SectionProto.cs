/*
 * Defines protobuf-net message contracts for a tutorial section and for the request and result
 * messages that change a section's pages. SectionProto holds the pages in order, a few required
 * ints and many optional scalar fields. Each optional field is kept in a nullable backing field,
 * and a Specified/ShouldSerialize/Reset trio reports and controls whether that field is present,
 * so unset fields are left out of the output. InsertPageAfter reads an InsertPageAfterProto to
 * place one page after an existing page, and UpdateSection replaces the whole page list with the
 * pages of another SectionProto. Each message also keeps a lazily created extension object for
 * fields that have tags it does not declare.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.TutorProto {
  /// <summary>
  /// Implements ISectionProto without subsections: SubsectionCopy yields null and InsertSubSection
  /// always throws. Callers working through the interface must allow for both.
  /// </summary>
  [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Generated code.")]
  [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1403:FileMayOnlyContainASingleNamespace", Justification = "Generated code.")]
  [System.Serializable]
  [global::ProtoBuf.ProtoContract(Name = @"SectionProto")]
  public class SectionProto : ISectionProto, global::ProtoBuf.IExtensible {
    /// <summary>
    /// The required fields use plain ints, so an unset value cannot be told apart from 0.
    /// </summary>
    private int _id;
    private int _parentId;
    private int _type;
    private string _imageId;
    /// <summary>
    /// For nullable backing fields, null means absent or reset. The public getter turns null into
    /// 0, false or an empty string, and only the matching Specified property shows the difference.
    /// </summary>
    private int? _keypointId;
    private int? _questionRole;
    private int? _questionId;
    private string _userAnswer;
    private string _name;
    private string _resourceId;
    private string _editorResourceId;
    private int? _layout;
    private string _definedName;
    private int? _paperId;
    private int? _materialId;
    private string _audioId;
    private string _catalogId;
    private int? _optionCount;
    private int? _correctOptionIndex;
    private string _speakingText;
    private bool? _belongToQuiz;
    private int? _quizType;
    /// <summary>
    /// Repeated fields start as empty lists so callers and the deserializer can append at once. The
    /// public setters can still replace them with another list or with null.
    /// </summary>
    private List<PageProto> _page = new List<PageProto>();
    private List<int> _questionIds = new List<int>();
    private List<int> _questionPaperIndexes = new List<int>();
    private List<string> _thumbnailId = new List<string>();

    /// <summary>
    /// Returns a new list each time that holds the same PageProto objects. Adding or removing items
    /// on it leaves _page unchanged, but editing a page in it also edits that page here.
    /// </summary>
    List<IPageProto> ISectionProto.PageCopy {
      get {
        return new List<IPageProto>(_page);
      }
    }

    /// <summary>
    /// Returns null rather than an empty list, so callers must check for null before iterating.
    /// </summary>
    List<ISectionProto> ISectionProto.SubsectionCopy {
      get {
        return null;
      }
    }

    /// <summary>
    /// Scans the pages in order and inserts right after the first page whose Id equals
    /// CurrentPageId. For example, with page ids [4, 7, 9] and CurrentPageId 7, a match at i = 1
    /// inserts at index 2, giving [4, 7, new, 9]. If there is no match, including when the section
    /// has no pages, nothing changes and the method returns false. If ids repeat, only the first
    /// match is used.
    /// </summary>
    public bool InsertPageAfter(IInsertPageAfterProto proto) {
      for (int i = 0; i < _page.Count; i++) {
        if (_page[i].Id == proto.CurrentPageId) {
          // The cast throws InvalidCastException when the page is a different IPageProto
          // implementation. A null page is cast without error and stored as a null entry.
          _page.Insert(i + 1, (PageProto)proto.Page);
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Clears this section's pages and then adds the incoming section's pages in their order. The
    /// PageProto objects end up shared by both sections. Id, Name and every other field here stay
    /// as they were. The cast requires proto to be a SectionProto.
    /// </summary>
    public void UpdateSection(ISectionProto proto) {
      _page.Clear();
      _page.AddRange(((SectionProto)proto).Page);
    }

    /// <summary>
    /// Always throws NotSupportedException, whatever the input.
    /// </summary>
    public bool InsertSubSection(IInsertSectionProto proto) {
      throw new NotSupportedException("Tutorial proto doens't have subsection");
    }

    public SectionProto() { }

    /// <summary>
    /// A required field with tag 1. TwosComplement writes the int as a plain varint, so a negative
    /// value takes ten bytes on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Id {
      get { return _id; }
      set { _id = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"parent_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ParentId {
      get { return _parentId; }
      set { _parentId = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Type {
      get { return _type; }
      set { _type = value; }
    }

    /// <summary>
    /// Tag 4 is repeated, and each PageProto is written as a nested message in list order.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, Name = @"page", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<PageProto> Page { get { return _page; } set { _page = value; } }

    /// <summary>
    /// The getter never returns null, so an empty string may mean either an empty value or no value
    /// at all. Use ImageIdSpecified to tell them apart.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"image_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ImageId {
      get { return _imageId ?? ""; }
      set { _imageId = value; }
    }

    /// <summary>
    /// The setter acts only when the requested state differs from the current one. Setting true
    /// while _imageId is null stores the getter's default (""), which makes the field present.
    /// Setting false while it holds a value clears it to null. Setting the state it already has
    /// does nothing, so an existing value is never overwritten.
    /// </summary>
    [XmlIgnore]
    [Browsable(false)]
    public bool ImageIdSpecified {
      get { return _imageId != null; }
      set {
        if (value == (_imageId == null))
          _imageId = value ? this.ImageId : null;
      }
    }

    /// <summary>
    /// protobuf-net finds ShouldSerialize and Reset methods by name through reflection, so they can
    /// stay private. Returning false here drops tag 5 from the output.
    /// </summary>
    private bool ShouldSerializeImageId() { return ImageIdSpecified; }

    private void ResetImageId() { ImageIdSpecified = false; }

    /// <summary>
    /// Reading an unset KeypointId gives 0. Assigning any value, even 0, makes the field present,
    /// so it will be serialized.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"keypoint_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int KeypointId {
      get { return _keypointId ?? default(int); }
      set { _keypointId = value; }
    }

    /// <summary>
    /// Setting this to true on an unset field stores 0 and marks it present. Setting it to false
    /// discards the stored number.
    /// </summary>
    [XmlIgnore]
    [Browsable(false)]
    public bool KeypointIdSpecified {
      get { return _keypointId != null; }
      set {
        if (value == (_keypointId == null))
          _keypointId = value ? this.KeypointId : default(int?);
      }
    }

    private bool ShouldSerializeKeypointId() { return KeypointIdSpecified; }

    private void ResetKeypointId() { KeypointIdSpecified = false; }

    /// <summary>
    /// Same optional pattern as KeypointId. An unset role and a role of 0 read the same through
    /// this getter.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"question_role", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int QuestionRole {
      get { return _questionRole ?? default(int); }
      set { _questionRole = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool QuestionRoleSpecified {
      get { return _questionRole != null; }
      set {
        if (value == (_questionRole == null))
          _questionRole = value ? this.QuestionRole : default(int?);
      }
    }

    private bool ShouldSerializeQuestionRole() { return QuestionRoleSpecified; }

    private void ResetQuestionRole() { QuestionRoleSpecified = false; }

    /// <summary>
    /// A single optional id, kept apart from the repeated QuestionIds list at tag 17.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"question_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int QuestionId {
      get { return _questionId ?? default(int); }
      set { _questionId = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool QuestionIdSpecified {
      get { return _questionId != null; }
      set {
        if (value == (_questionId == null))
          _questionId = value ? this.QuestionId : default(int?);
      }
    }

    private bool ShouldSerializeQuestionId() { return QuestionIdSpecified; }

    private void ResetQuestionId() { QuestionIdSpecified = false; }

    /// <summary>
    /// Assigning null clears the field just as setting UserAnswerSpecified to false does. Assigning
    /// "" makes it present with an empty value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"user_answer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string UserAnswer {
      get { return _userAnswer ?? ""; }
      set { _userAnswer = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool UserAnswerSpecified {
      get { return _userAnswer != null; }
      set {
        if (value == (_userAnswer == null))
          _userAnswer = value ? this.UserAnswer : null;
      }
    }

    private bool ShouldSerializeUserAnswer() { return UserAnswerSpecified; }

    private void ResetUserAnswer() { UserAnswerSpecified = false; }

    /// <summary>
    /// Follows the same string pattern as ImageId: the getter gives "" when the field is absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Name {
      get { return _name ?? ""; }
      set { _name = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool NameSpecified {
      get { return _name != null; }
      set {
        if (value == (_name == null))
          _name = value ? this.Name : null;
      }
    }

    private bool ShouldSerializeName() { return NameSpecified; }

    private void ResetName() { NameSpecified = false; }

    /// <summary>
    /// ResourceId and EditorResourceId are separate optional strings, each with its own presence
    /// flag.
    /// </summary>
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"resource_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ResourceId {
      get { return _resourceId ?? ""; }
      set { _resourceId = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool ResourceIdSpecified {
      get { return _resourceId != null; }
      set {
        if (value == (_resourceId == null))
          _resourceId = value ? this.ResourceId : null;
      }
    }

    private bool ShouldSerializeResourceId() { return ResourceIdSpecified; }

    private void ResetResourceId() { ResourceIdSpecified = false; }

    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"editor_resource_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string EditorResourceId {
      get { return _editorResourceId ?? ""; }
      set { _editorResourceId = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool EditorResourceIdSpecified {
      get { return _editorResourceId != null; }
      set {
        if (value == (_editorResourceId == null))
          _editorResourceId = value ? this.EditorResourceId : null;
      }
    }

    private bool ShouldSerializeEditorResourceId() { return EditorResourceIdSpecified; }

    private void ResetEditorResourceId() { EditorResourceIdSpecified = false; }

    /// <summary>
    /// An unset Layout reads as 0. Check LayoutSpecified before treating 0 as a chosen layout.
    /// </summary>
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"layout", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Layout {
      get { return _layout ?? default(int); }
      set { _layout = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool LayoutSpecified {
      get { return _layout != null; }
      set {
        if (value == (_layout == null))
          _layout = value ? this.Layout : default(int?);
      }
    }

    private bool ShouldSerializeLayout() { return LayoutSpecified; }

    private void ResetLayout() { LayoutSpecified = false; }

    /// <summary>
    /// Follows the same string pattern as ImageId.
    /// </summary>
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"defined_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string DefinedName {
      get { return _definedName ?? ""; }
      set { _definedName = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool DefinedNameSpecified {
      get { return _definedName != null; }
      set {
        if (value == (_definedName == null))
          _definedName = value ? this.DefinedName : null;
      }
    }

    private bool ShouldSerializeDefinedName() { return DefinedNameSpecified; }

    private void ResetDefinedName() { DefinedNameSpecified = false; }

    /// <summary>
    /// Only the tag number 15 goes into the binary encoding. The Name string is used for schema
    /// naming, so camelCase and snake_case names encode the same way.
    /// </summary>
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"paperId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PaperId {
      get { return _paperId ?? default(int); }
      set { _paperId = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool PaperIdSpecified {
      get { return _paperId != null; }
      set {
        if (value == (_paperId == null))
          _paperId = value ? this.PaperId : default(int?);
      }
    }

    private bool ShouldSerializePaperId() { return PaperIdSpecified; }

    private void ResetPaperId() { PaperIdSpecified = false; }

    /// <summary>
    /// Follows the same optional int pattern, with 0 when the field is absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"materialId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int MaterialId {
      get { return _materialId ?? default(int); }
      set { _materialId = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool MaterialIdSpecified {
      get { return _materialId != null; }
      set {
        if (value == (_materialId == null))
          _materialId = value ? this.MaterialId : default(int?);
      }
    }

    private bool ShouldSerializeMaterialId() { return MaterialIdSpecified; }

    private void ResetMaterialId() { MaterialIdSpecified = false; }

    /// <summary>
    /// Tag 17 is repeated without IsPacked, so each element is written with its own tag. An empty
    /// list writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(17, Name = @"questionIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<int> QuestionIds { get { return _questionIds; } set { _questionIds = value; } }

    /// <summary>
    /// Tag 18 is repeated and encoded the same way as QuestionIds.
    /// </summary>
    [global::ProtoBuf.ProtoMember(18, Name = @"questionPaperIndexes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<int> QuestionPaperIndexes { get { return _questionPaperIndexes; } set { _questionPaperIndexes = value; } }

    /// <summary>
    /// Follows the same string pattern as ImageId.
    /// </summary>
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"audioId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string AudioId {
      get { return _audioId ?? ""; }
      set { _audioId = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool AudioIdSpecified {
      get { return _audioId != null; }
      set {
        if (value == (_audioId == null))
          _audioId = value ? this.AudioId : null;
      }
    }

    private bool ShouldSerializeAudioId() { return AudioIdSpecified; }

    private void ResetAudioId() { AudioIdSpecified = false; }

    /// <summary>
    /// Follows the same string pattern as ImageId.
    /// </summary>
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"catalogId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string CatalogId {
      get { return _catalogId ?? ""; }
      set { _catalogId = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool CatalogIdSpecified {
      get { return _catalogId != null; }
      set {
        if (value == (_catalogId == null))
          _catalogId = value ? this.CatalogId : null;
      }
    }

    private bool ShouldSerializeCatalogId() { return CatalogIdSpecified; }

    private void ResetCatalogId() { CatalogIdSpecified = false; }

    /// <summary>
    /// Tag 21 is a repeated string. Each entry is written as its own length-delimited value, in
    /// list order.
    /// </summary>
    [global::ProtoBuf.ProtoMember(21, Name = @"thumbnailId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<string> ThumbnailId { get { return _thumbnailId; } set { _thumbnailId = value; } }

    /// <summary>
    /// Reads 0 when absent, and OptionCountSpecified shows whether a count was actually sent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name = @"optionCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int OptionCount {
      get { return _optionCount ?? default(int); }
      set { _optionCount = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool OptionCountSpecified {
      get { return _optionCount != null; }
      set {
        if (value == (_optionCount == null))
          _optionCount = value ? this.OptionCount : default(int?);
      }
    }

    private bool ShouldSerializeOptionCount() { return OptionCountSpecified; }

    private void ResetOptionCount() { OptionCountSpecified = false; }

    /// <summary>
    /// An unset index and an explicit index of 0 both read as 0. Only CorrectOptionIndexSpecified
    /// tells them apart.
    /// </summary>
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name = @"correctOptionIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CorrectOptionIndex {
      get { return _correctOptionIndex ?? default(int); }
      set { _correctOptionIndex = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool CorrectOptionIndexSpecified {
      get { return _correctOptionIndex != null; }
      set {
        if (value == (_correctOptionIndex == null))
          _correctOptionIndex = value ? this.CorrectOptionIndex : default(int?);
      }
    }

    private bool ShouldSerializeCorrectOptionIndex() { return CorrectOptionIndexSpecified; }

    private void ResetCorrectOptionIndex() { CorrectOptionIndexSpecified = false; }

    /// <summary>
    /// Follows the same string pattern as ImageId.
    /// </summary>
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name = @"speakingText", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string SpeakingText {
      get { return _speakingText ?? ""; }
      set { _speakingText = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool SpeakingTextSpecified {
      get { return _speakingText != null; }
      set {
        if (value == (_speakingText == null))
          _speakingText = value ? this.SpeakingText : null;
      }
    }

    private bool ShouldSerializeSpeakingText() { return SpeakingTextSpecified; }

    private void ResetSpeakingText() { SpeakingTextSpecified = false; }

    /// <summary>
    /// An absent flag reads as false. Only BelongToQuizSpecified separates an explicit false from a
    /// missing value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name = @"belongToQuiz", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool BelongToQuiz {
      get { return _belongToQuiz ?? default(bool); }
      set { _belongToQuiz = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool BelongToQuizSpecified {
      get { return _belongToQuiz != null; }
      set {
        if (value == (_belongToQuiz == null))
          _belongToQuiz = value ? this.BelongToQuiz : default(bool?);
      }
    }

    private bool ShouldSerializeBelongToQuiz() { return BelongToQuizSpecified; }

    private void ResetBelongToQuiz() { BelongToQuizSpecified = false; }

    /// <summary>
    /// Follows the same optional int pattern, with 0 when absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name = @"quizType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int QuizType {
      get { return _quizType ?? default(int); }
      set { _quizType = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool QuizTypeSpecified {
      get { return _quizType != null; }
      set {
        if (value == (_quizType == null))
          _quizType = value ? this.QuizType : default(int?);
      }
    }

    private bool ShouldSerializeQuizType() { return QuizTypeSpecified; }

    private void ResetQuizType() { QuizTypeSpecified = false; }

    /// <summary>
    /// Holds fields read with tags this contract does not declare. Extensible.GetExtensionObject
    /// creates it only when createIfMissing is true, which lets unknown fields be kept with the
    /// instance.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// A message with a single required page id. DebuggerDisplay shows that id when the object is
  /// inspected in a debugger.
  /// </summary>
  [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Generated code.")]
  [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1403:FileMayOnlyContainASingleNamespace", Justification = "Generated code.")]
  [System.Serializable]
  [ProtoLogging(new string[] { "PageId" })]
  [System.Diagnostics.DebuggerDisplay("PageId = {PageId}")]
  [global::ProtoBuf.ProtoContract(Name = @"PageToProto")]
  public class PageToProto : IPageToProto, global::ProtoBuf.IExtensible {
    private int _pageId;

    public PageToProto() { }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"page_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int PageId {
      get { return _pageId; }
      set { _pageId = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Exclusive for tutorial
  /// </summary>
  [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Generated code.")]
  [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1403:FileMayOnlyContainASingleNamespace", Justification = "Generated code.")]
  [System.Serializable]
  [ProtoLogging(new string[] { "CurrentPageId", "RequestId" })]
  [global::ProtoBuf.ProtoContract(Name = @"InsertPageAfterProto")]
  public class InsertPageAfterProto : IInsertPageAfterProto, global::ProtoBuf.IExtensible {
    // Carries the id of the page to insert after, the page to insert and a request id.
    // SectionProto.InsertPageAfter reads CurrentPageId and Page from it.
    private int _currentPageId;
    private PageProto _page;
    private int _requestId;

    // The interface view of Page casts on set, so assigning an IPageProto that is not a PageProto
    // throws InvalidCastException.
    IPageProto IInsertPageAfterProto.Page {
      get {
        return _page;
      }
      set {
        _page = (PageProto)value;
      }
    }

    // Always reports false and discards any assigned value, so stroke data is never requested
    // through this message.
    bool IInsertPageAfterProto.WithStroke { get { return false; } set { } }

    public InsertPageAfterProto() {}

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"current_page_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int CurrentPageId {
      get { return _currentPageId; }
      set { _currentPageId = value; }
    }

    // A required nested message with tag 2, holding the page to be inserted.
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"page", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public PageProto Page {
      get { return _page; }
      set { _page = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"request_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RequestId {
      get { return _requestId; }
      set { _requestId = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Wraps a repeated list of SectionProto messages at tag 1.
  /// </summary>
  [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Generated code.")]
  [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1403:FileMayOnlyContainASingleNamespace", Justification = "Generated code.")]
  [System.Serializable]
  [global::ProtoBuf.ProtoContract(Name = @"UpdateSectionProto")]
  public class UpdateSectionProto : IUpdateSectionProto, global::ProtoBuf.IExtensible {
    private List<SectionProto> _section = new List<SectionProto>();

    /// <summary>
    /// Returns a new list built from _section on each call. Adding or removing through the
    /// interface view does not change the message.
    /// </summary>
    List<ISectionProto> IUpdateSectionProto.Section {
      get {
        return new List<ISectionProto>(_section);
      }
    }

    public UpdateSectionProto() {}

    [global::ProtoBuf.ProtoMember(1, Name = @"section", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<SectionProto> Section {
      get { return _section; }
      set { _section = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Pairs a required integer Result with the section list. It implements IUpdateSectionProto too,
  /// so code written against that interface can read its sections the same way.
  /// </summary>
  [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Generated code.")]
  [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1403:FileMayOnlyContainASingleNamespace", Justification = "Generated code.")]
  [System.Serializable]
  [global::ProtoBuf.ProtoContract(Name = @"UpdateSectionResultProto")]
  public class UpdateSectionResultProto : IUpdateSectionProto, global::ProtoBuf.IExtensible {
    private int _result;
    private List<SectionProto> _section = new List<SectionProto>();

    /// <summary>
    /// Returns a fresh copy of the list on each call, as in UpdateSectionProto.
    /// </summary>
    List<ISectionProto> IUpdateSectionProto.Section {
      get {
        return new List<ISectionProto>(_section);
      }
    }

    public UpdateSectionResultProto() {}

    /// <summary>
    /// A required field, so the value is written even when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Result {
      get { return _result; }
      set { _result = value; }
    }

    [global::ProtoBuf.ProtoMember(2, Name = @"section", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<SectionProto> Section {
      get { return _section; }
      set { _section = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
