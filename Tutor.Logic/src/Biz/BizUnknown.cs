/*
 * Holds a content item's type, key and raw bytes, built either from a protocol message or from
 * values already known.
 */
using System;
using Tutor.Foundation.Proto;
using CommonProto = Tutor.Foundation.Proto.CommonProto;

namespace Tutor.Logic.Biz
{
    public class BizUnknown : IBizUnknown
    {
        public BizUnknown(CommonProto.BizProto proto)
        {
            // Type numbers with no BizType member become BizType.Unknown instead of an undefined
            // enum value.
            if (Enum.IsDefined(typeof (BizType), proto.Type))
            {
                Type = (BizType) proto.Type;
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
