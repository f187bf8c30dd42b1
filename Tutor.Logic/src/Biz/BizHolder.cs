/*
 * Wraps a content item and decodes its bytes from UTF-8 JSON into T once, during construction.
 */
using System.Text;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using CommonProto = Tutor.Foundation.Proto.CommonProto;

namespace Tutor.Logic.Biz
{
    public class BizHolder<T> : BizUnknown
    {
        public BizHolder(CommonProto.BizProto proto)
            : base(proto)
        {
            Content = JsonHelper.StringToObject<T>(Encoding.UTF8.GetString(Data));
        }

        public BizHolder(BizType bizType, string bizKey, byte[] data) : base(bizType, bizKey, data)
        {
            Content = JsonHelper.StringToObject<T>(Encoding.UTF8.GetString(Data));
        }

        /// <summary>
        /// Fixed at construction and never re-read from Data.
        /// </summary>
        public T Content { get; }
    }
}
