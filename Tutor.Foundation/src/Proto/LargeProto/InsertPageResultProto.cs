/*
 * Carries the reply to a page insertion, matched to its request by request_id, with a required
 * integer result and an optional page_id. PageId is backed by a nullable field, so protobuf-net
 * writes field 3 only when PageIdSpecified is true. The explicit interface members give read-only
 * access to the same fields.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;
using System.ComponentModel;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto.LargeProto
{
  [global::System.Serializable, ProtoContract(Name=@"InsertPageResultProto")]
  public class InsertPageResultProto : IExtensible, IInsertPageResultProto
  {
    private int _requestId;
    private int _result;
    private int? _pageId;
    public InsertPageResultProto() {}
    [ProtoMember(1, IsRequired = true, Name=@"request_id", DataFormat = DataFormat.TwosComplement)]
    public int RequestId
    {
      get { return _requestId; }
      set { _requestId = value; }
    }
    [ProtoMember(2, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
    public int Result
    {
      get { return _result; }
      set { _result = value; }
    }
    [ProtoMember(3, IsRequired = false, Name=@"page_id", DataFormat = DataFormat.TwosComplement)]
    public int PageId
    {
      // Reads 0 when page_id was not received, so check PageIdSpecified before relying on it.
      get { return _pageId ?? default(int); }
      set { _pageId = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool PageIdSpecified
    {
      get { return _pageId != null; }
      set
      {
        // Setting true on an unset field stores 0, setting false clears any stored id, and a
        // matching state changes nothing.
        if (value == (_pageId == null))
          _pageId = value ? PageId : (int?)null;
      }
    }
    private bool ShouldSerializePageId() { return PageIdSpecified; }
    private void ResetPageId() { PageIdSpecified = false; }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    private IExtension extensionObject;
    int IInsertPageResultProto.Result { get => _result; }
    int IInsertPageResultProto.PageId { get => _pageId ?? default(int); }
    int IInsertPageResultProto.RequestId { get => _requestId; }
  }
}
