/*
 * Reads enum values like StringEnumConverter but never fails on an unknown value. A non-nullable
 * enum falls back to its member named "Unknown" in any case, or else to its first declared member.
 * A nullable enum becomes null. Writing uses camel-cased names.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Converters;

namespace Tutor.Foundation.Json.Converter
{
    public class TolerantEnumConverter : StringEnumConverter
    {
        private const string DefaultEnumValue = "Unknown";
        public TolerantEnumConverter()
        {
            CamelCaseText = true;
        }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            bool isNullable = IsNullableType(objectType);
            Type enumType = isNullable ? Nullable.GetUnderlyingType(objectType) : objectType;

            // 尝试解析json字符串，若解析失败，则填充枚举类的默认值
            try
            {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch
            {
                // For enum { Unknown, Red } and the JSON value "blue", the base call throws and
                // the result is Unknown; for enum { Red, Green } the result is Red. An enum with
                // no members would make First throw.
                string[] names = Enum.GetNames(enumType);

                // 不为nullable类型的枚举属性，若不存在默认值（"Unknown"），则使用枚举的第一个值做为默认值
                if (!isNullable)
                {
                    var enumName = names.FirstOrDefault(n => string.Equals(n, DefaultEnumValue, StringComparison.OrdinalIgnoreCase)) ??
                        names.First();

                    return Enum.Parse(enumType, enumName);
                }

                return null;
            }
        }

        private static bool IsNullableType(Type t)
        {
            return (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>));
        }
    }
}
