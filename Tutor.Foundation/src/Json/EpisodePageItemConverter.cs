/*
 * Reads a schedule entry by loading it whole into a JObject, choosing a concrete
 * StudentAgendaItemVo subtype from its category, and then filling that instance from the same
 * buffered object.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Tutor.Foundation.Json
{
    public class EpisodePageItemConverter : CustomCreationConverter<StudentAgendaItemVo>
    {
        public StudentAgendaItemVo Create(Type objectType, JObject jObject)
        {
            // A missing or null category gives LessonJamAgendaItemVo and "tutorial" gives
            // EpisodeAgendaItemVo. Any other string, for example "live", falls through to
            // LessonEpisodeAgendaItemVo.
            string category = (string)jObject.Property("category");

            if (category != null)
            {
                switch (category)
                {
                    case "tutorial":
                        return new EpisodeAgendaItemVo();
                }
            }
            else
            {
                return new LessonJamAgendaItemVo();
            }

            return new LessonEpisodeAgendaItemVo();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jObject = JObject.Load(reader);

            StudentAgendaItemVo target = this.Create(objectType, jObject);

            // Load has already consumed the original reader, so population needs a new reader over
            // the buffered JObject.
            serializer.Populate(jObject.CreateReader(), target);

            return target;
        }

        /// <summary>
        /// ReadJson is overridden to use the JObject overload, so the base path that would call
        /// this is not taken here.
        /// </summary>
        public override StudentAgendaItemVo Create(Type objectType)
        {
            throw new NotSupportedException();
        }
    }
}
