/*
 * A Newtonsoft converter that buffers each agenda item's JSON object and chooses a concrete
 * StudentAgendaItemVO subtype from it. It then fills that instance from the same buffered object.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Tutor.Foundation.json
{
    public class EpisodePageItemConverter : CustomCreationConverter<StudentAgendaItemVO>
    {
        public StudentAgendaItemVO Create(Type objectType, JObject jObject)
        {
            // A non-null category selects EpisodeAgendaItemVO whatever its value; otherwise
            // NotSupportedException is thrown.
            var category = (string) jObject.Property("category");
            if (category != null)
            {
                return new EpisodeAgendaItemVO();
            }
            throw new NotSupportedException(string.Format("The type {0} is not supported!", category));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Loading into a JObject lets the object be inspected and then read a second time
            // through CreateReader.
            var jObject = JObject.Load(reader);
            StudentAgendaItemVO target = Create(objectType, jObject);

            // Populate the object properties
            serializer.Populate(jObject.CreateReader(), target);

            return target;
        }

        public override StudentAgendaItemVO Create(Type objectType)
        {
            throw new NotSupportedException("An agenda item can only be created from its JSON object.");
        }
    }
}
