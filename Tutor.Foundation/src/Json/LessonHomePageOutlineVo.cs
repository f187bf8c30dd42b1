/*
 * Top level of a lesson outline: a title plus its sections, each a LessonHomePageOutlineSectionVo
 * with its own agenda items. Reaching the items therefore needs two levels of iteration and null
 * checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;


namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LessonHomePageOutlineVo
    {

        [JsonProperty(PropertyName = "outlineTitle", NullValueHandling = NullValueHandling.Ignore)]
        public String OutlineTitle { get; set; }

        [JsonProperty(PropertyName = "sections", NullValueHandling = NullValueHandling.Ignore)]
        public List<LessonHomePageOutlineSectionVo> Sections { get; set; }
    }
}
