/*
 * Carries no fields, so it serializes to zero bytes and signals only by its type. Unknown fields
 * received with it are held in the extension object.
 */
using ProtoBuf;

namespace Tutor.Foundation.Proto.CommonProto
{
  [global::System.Serializable, ProtoContract(Name=@"StopPlayingProto")]
  public class StopPlayingProto : IExtensible
  {
		public StopPlayingProto() {}

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
