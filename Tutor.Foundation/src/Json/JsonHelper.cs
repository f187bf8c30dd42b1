/*
 * Thin wrappers over Newtonsoft.Json that turn objects into JSON text and parse JSON text into
 * typed objects, typed lists or a JObject. Each call stands alone and shares no state with the
 * others.
 */
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Tutor.Foundation.Json
{
    public static class JsonHelper
    {
        /// <summary>
        /// 将对象转换为json格式
        /// </summary>
        /// <param name="jsonObject">将要转换的对象</param>
        /// <param name="format">是否格式化</param>
        /// <returns>json格式化后的字符串</returns>
        public static string ObjectToString(object jsonObject, Formatting format = Formatting.Indented)
        {
            // Output is indented unless the caller passes Formatting.None; which members are
            // written follows each type's own attributes.
            return JsonConvert.SerializeObject(jsonObject, format);
        }

        /// <summary>
        /// 将json格式的字符串解析为T对象
        /// </summary>
        /// <typeparam name="T">将要解析成的对象类型</typeparam>
        /// <param name="jsonString">json格式的字符串</param>
        /// <returns>T对象</returns>
        public static T StringToObject<T>(string jsonString)
        {
            return JsonConvert.DeserializeObject<T>(jsonString);
        }

        public static JObject StringToObject(string jsonString)
        {
            // Parses into whatever token the text holds; a JSON array such as "[1]" yields a
            // JArray, so the as-cast returns null.
            return JsonConvert.DeserializeObject(jsonString) as JObject;
        }

        /// <summary>
        /// 将json格式的字符串解析为T对象
        /// </summary>
        /// <typeparam name="T">将要解析成的对象类型</typeparam>
        /// <param name="jsonString">json格式的字符串</param>
        /// <returns>T对象</returns>
        public static List<T> StringToListObject<T>(string jsonString)
        {
            // A new JsonSerializer starts from plain defaults, not JsonConvert.DefaultSettings;
            // "[]" yields an empty list and "null" yields null.
            JsonSerializer jsonSerializer = new JsonSerializer();
            JsonTextReader jsonTextReader = new JsonTextReader(new StringReader(jsonString));
            return jsonSerializer.Deserialize(jsonTextReader, typeof(List<T>)) as List<T>;
        }

        /// <summary>
        /// 将对象转换为T对象，使用后置转换器
        /// </summary>
        public static T StringToObjectWithConverter<T>(string jsonString ,JsonConverter converter)
        {
            return JsonConvert.DeserializeObject<T>(jsonString, converter);
        }
    }
}
