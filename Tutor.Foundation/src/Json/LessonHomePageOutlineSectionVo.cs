/*
 * One titled section of a lesson outline, holding the agenda items listed under it in JSON order.
 * A missing or null agendaItems key leaves AgendaItems null rather than empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LessonHomePageOutlineSectionVo
    {
        [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public String Title { get; set; }

        [JsonProperty(PropertyName = "agendaItems", NullValueHandling = NullValueHandling.Ignore)]
        public List<AgendaItemVo> AgendaItems { get; set; }
    }
}
