/*
 * Converts QuestionType to and from its integer JSON form: writing casts the value and writes the
 * number, while reading parses the token's text, so 3 and "3" both give QuestionType 3.
 */
using Newtonsoft.Json;
using System;

namespace Tutor.Foundation.Json
{
    public class QuestionTypeConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // 序列化为json格式时可使用此转换器
            QuestionType type = (QuestionType)value;
            writer.WriteValue((int)type);
        }

        public override object ReadJson(JsonReader reader, Type objectType,
            object existingValue, JsonSerializer serializer)
        {
            // 反序列化为object时可使用此转换器
            return (QuestionType)Int32.Parse(reader.Value.ToString());
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Int32);
        }
    }
}
