/*
 * Wraps a biz record made of type, key and raw bytes. BizUnknown keeps the raw fields.
 * BizHolder<T> also decodes the bytes as UTF-8 JSON into T during construction, so a parse failure
 * throws out of the constructor.
 */
using System.Text;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;

namespace Tutor.Logic.Biz
{
    public class BizHolder<T> : BizUnknown
    {
        public BizHolder(CommonProto.BizProto proto) : base(proto)
        {
            Content = JsonHelper.StringToObject<T>(Encoding.UTF8.GetString(Data));
        }

        public BizHolder(BizType bizType, string bizKey, byte[] data) : base(bizType, bizKey, data)
        {
            Content = JsonHelper.StringToObject<T>(Encoding.UTF8.GetString(Data));
        }

        public T Content { get; }
    }

    public class BizUnknown : IBizUnknown
    {
        public BizUnknown(CommonProto.BizProto proto)
        {
            // A proto type value that BizType does not name becomes BizType.Unknown rather than an
            // undefined enum value.
            if (typeof(BizType).IsEnumDefined(proto.Type))
            {
                Type = (BizType)proto.Type;
            }
            else
            {
                Type = BizType.Unknown;
            }
            Key = proto.Key;
            Data = proto.Data;
        }

        public BizUnknown(BizType bizType, string bizKey, byte[] data)
        {
            Type = bizType;
            Key = bizKey;
            Data = data;
        }

        public BizType Type { get; }
        public string Key { get; }
        public byte[] Data { get; }
    }
}
