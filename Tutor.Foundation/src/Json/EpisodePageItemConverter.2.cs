/*
 * Deserializes agenda items as subclasses of StudentAgendaItemVo. It picks the concrete type from
 * the item's category key and then fills that object using the serializer's normal rules.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using Tutor.Foundation.Overlay;

namespace Tutor.Foundation.Json
{
    public class EpisodePageItemConverter : CustomCreationConverter<StudentAgendaItemVo>
    {
        /// <summary>
        /// objectType is ignored. For example, category "tutorial" gives EpisodeAgendaItemVo,
        /// "live" gives LessonEpisodeAgendaItemVo, and a missing or null category gives
        /// LessonJamAgendaItemVo. Matching is case-sensitive, so "Tutorial" takes the default
        /// branch.
        /// </summary>
        public StudentAgendaItemVo Create(Type objectType, JObject jObject)
        {
            var category = (string)jObject.Property("category");

            if (category != null)
            {
                switch (category)
                {
                    case "tutorial":
                        return new EpisodeAgendaItemVo();

                    default:
                        return new LessonEpisodeAgendaItemVo();
                }
            }

            return new LessonJamAgendaItemVo();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                                        JsonSerializer serializer)
        {
            // The whole object is buffered first so the type can be chosen before populating.
            // Populate then reads from a new reader over the JObject, because the original reader
            // has already moved past the object.
            JObject jObject = JObject.Load(reader);

            var target = Create(objectType, jObject);

            serializer.Populate(jObject.CreateReader(), target);

            return target;
        }

        /// <summary>
        /// The base ReadJson would call this, but ReadJson is overridden above, so reading goes
        /// through the JObject overload; a direct call throws.
        /// </summary>
        public override StudentAgendaItemVo Create(Type objectType)
        {
            throw new NotSupportedException();
        }
    }
}
