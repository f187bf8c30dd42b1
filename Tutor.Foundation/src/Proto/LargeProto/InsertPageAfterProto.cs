/*
 * Carries a request to insert a page after CurrentPageId as a protobuf-net message. Fields 1 to 3
 * are required, while with_stroke is optional and kept in a nullable field so that an unset value
 * can be told apart from false. WithStrokeSpecified and ShouldSerializeWithStroke let protobuf-net
 * skip field 4 when it was never set, and ResetWithStroke clears it.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;
using System.ComponentModel;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.LargeProto
{
  [global::System.Serializable, ProtoContract(Name=@"InsertPageAfterProto"), global::Tutor.Foundation.Proto.ProtoLogging("CurrentPageId", "RequestId")]
  public class InsertPageAfterProto : IExtensible, IInsertPageAfterProto
  {
    private int _currentPageId;
    private PageProto _page;
    private int _requestId;
    private bool? _withStroke;
    public InsertPageAfterProto() {}
    [ProtoMember(1, IsRequired = true, Name=@"current_page_id", DataFormat = DataFormat.TwosComplement)]
    public int CurrentPageId
    {
      get { return _currentPageId; }
      set { _currentPageId = value; }
    }
    [ProtoMember(2, IsRequired = true, Name=@"page", DataFormat = DataFormat.Default)]
    public PageProto Page
    {
      get { return _page; }
      set { _page = value; }
    }
    [ProtoMember(3, IsRequired = true, Name=@"request_id", DataFormat = DataFormat.TwosComplement)]
    public int RequestId
    {
      get { return _requestId; }
      set { _requestId = value; }
    }
    [ProtoMember(4, IsRequired = false, Name=@"with_stroke", DataFormat = DataFormat.Default)]
    public bool WithStroke
    {
      // An unset flag reads as false, so use WithStrokeSpecified to tell an unset flag from an
      // explicit false.
      get { return _withStroke ?? default(bool); }
      set { _withStroke = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool WithStrokeSpecified
    {
      get { return _withStroke != null; }
      set
      {
        // Acts only when the requested state differs from the current one: setting true on an
        // unset field stores false and makes the field present, and setting false drops the stored
        // value.
        if (value == (_withStroke == null))
          _withStroke = value ? WithStroke : (bool?)null;
      }
    }
    private bool ShouldSerializeWithStroke() { return WithStrokeSpecified; }
    private void ResetWithStroke() { WithStrokeSpecified = false; }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    private IExtension extensionObject;
    /// <summary>
    /// The interface setter keeps only PageProto instances, so any other IPageProto leaves Page
    /// null.
    /// </summary>
    IPageProto IInsertPageAfterProto.Page { get => _page; set => _page = value as PageProto; }
  }
}
