/*
 * Declares no fields, so it serializes to an empty message and its meaning lies entirely in its
 * type. Unknown incoming fields go to the extension object.
 */
using ProtoBuf;

namespace Tutor.Foundation.Proto.CommonProto
{
  [global::System.Serializable, ProtoContract(Name=@"NotifyVideoRestartProto")]
  public class NotifyVideoRestartProto : IExtensible
  {
		public NotifyVideoRestartProto() {}

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
