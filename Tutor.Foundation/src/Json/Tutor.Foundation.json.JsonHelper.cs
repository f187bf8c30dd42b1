/*
 * Wraps Newtonsoft.Json calls as short helpers that turn objects into indented JSON text and turn
 * text back into typed objects, lists or a JObject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;

namespace Tutor.Foundation.json
{
    public static class JsonHelper
    {
        /// <summary>
        /// As an extension on Object, it is offered on every value.
        /// </summary>
        public static string ObjectToString(this Object jsonObject)
        {
            return JsonConvert.SerializeObject(jsonObject, Formatting.Indented);
        }
        
        public static T StringToObject<T>(this string jsonString)
        {
            return JsonConvert.DeserializeObject<T>(jsonString);
        }
        
        /// <summary>
        /// Returns null instead of throwing when the top-level JSON is an array or a plain value,
        /// because the as cast fails.
        /// </summary>
        public static JObject StringToObject(string jsonString)
        {
            return JsonConvert.DeserializeObject(jsonString) as JObject;
        }
        
        public static List<T> StringToListObject<T>(this string jsonString)
        {
            JsonSerializer serializer = new JsonSerializer();
            StringReader sr = new StringReader(jsonString);
            // The as cast turns a JSON null into a null list, not an empty one.
            return serializer.Deserialize(new JsonTextReader(sr), typeof(List<T>)) as List<T>;
        }
        
        public static T StringToObjectWithConverter<T>(string jsonString, JsonConverter converter)
        {
            return JsonConvert.DeserializeObject<T>(jsonString, converter);
        }
    }
}
