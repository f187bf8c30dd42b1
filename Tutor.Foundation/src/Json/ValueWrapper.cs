/*
 * A single value sent as a JSON body of the form {"value": ...}.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ValueWrapper<T>
    {
        public ValueWrapper(T value)
        {
            Value = value;
        }

        [JsonProperty(PropertyName = "value")]
        public T Value { get; set; }
    }
}
