/*
 * Tells whether a lesson's user report should be shown and where it is. Show reads as false when
 * the key is absent or null, and Url stays null.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LessonUserReportStateVo
    {
        [JsonProperty(PropertyName = "show", NullValueHandling = NullValueHandling.Ignore)]
        public bool Show { get; set; }

       [JsonProperty(PropertyName = "url", NullValueHandling = NullValueHandling.Ignore)]
        public string Url { get; set; }

    }
}
