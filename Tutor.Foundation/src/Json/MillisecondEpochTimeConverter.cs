/*
 * Read-only Json.NET converters that pass a millisecond Unix epoch number to TimeManager to get a
 * DateTime, one in local time and one in UTC. A null token yields null. The value is cast to long,
 * so a token that is not an integer throws on the cast. Any attempt to serialize throws
 * NotSupportedException.
 */
using System;
using Newtonsoft.Json;
using Tutor.Foundation.Util;

namespace Tutor.Foundation.Json
{
	public class MillisecondEpochLocalTimeConverter : Newtonsoft.Json.Converters.DateTimeConverterBase
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.Value == null) return null;
			return TimeManager.UnixMillisecondToLocalDateTime((long)reader.Value);
		}
	}

	public class MillisecondEpochUtcTimeConverter : Newtonsoft.Json.Converters.DateTimeConverterBase
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.Value == null) return null;
			return TimeManager.UnixMillisecondToUtcDateTime((long)reader.Value);
		}
	}
}
