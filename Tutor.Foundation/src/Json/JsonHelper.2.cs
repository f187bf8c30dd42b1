/*
 * Thin Newtonsoft.Json wrappers that turn objects into JSON text and back, as typed objects, lists
 * or a raw JObject.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Json
{
	public static class JsonHelper
	{
		/// <summary>
		/// Indented by default; pass Formatting.None for compact output.
		/// </summary>
		public static string ObjectToString( object jsonObject, Newtonsoft.Json.Formatting format = Newtonsoft.Json.Formatting.Indented )
		{
			return JsonConvert.SerializeObject( jsonObject, format );
		}

		public static T StringToObject<T>( string jsonString )
		{
			return JsonConvert.DeserializeObject<T>( jsonString );
		}

        public static JObject StringToObject(string jsonString)
        {
            // Untyped parsing yields a JToken; the as-cast returns null when the top level is an
            // array or scalar rather than an object.
            return JsonConvert.DeserializeObject(jsonString) as JObject;
        }

		public static List<T> StringToListObject<T>( string jsonString )
		{
			JsonSerializer deserializer = new JsonSerializer();
			JsonTextReader jsonReader = new JsonTextReader( new StringReader( jsonString ) );
			// Returns null for the JSON literal null.
			return deserializer.Deserialize( jsonReader, typeof( List<T> ) ) as List<T>;
		}

		public static T StringToObjectWithConverter<T>( string jsonString, JsonConverter converter )
		{
			return JsonConvert.DeserializeObject<T>( jsonString, converter );
		}
	}
}
