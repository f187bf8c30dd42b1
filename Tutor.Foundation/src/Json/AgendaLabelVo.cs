/*
 * Carries per-user label data for one agenda entry, keyed by Id and Type: homework status, whether
 * a jam report exists, the student's homework and replay progress. Mapping is opt-in and nulls are
 * ignored, so absent nested objects stay null and absent flags stay false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class AgendaLabelVo
    {
        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "labels", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Labels { get; set; }
        
        [JsonProperty(PropertyName = "type", NullValueHandling = NullValueHandling.Ignore)]
        public AgendaType Type { get; set; }

        /// <summary>
        /// MyHomeworkStatus sits alongside StudentHomework.Status. The two are read from separate
        /// keys, and nothing here keeps them in step.
        /// </summary>
        [JsonProperty(PropertyName = "myHomeworkStatus", NullValueHandling = NullValueHandling.Ignore)]
        public HomeworkStatus MyHomeworkStatus { get; set; }

        [JsonProperty(PropertyName = "userJamReportCreated", NullValueHandling = NullValueHandling.Ignore)]
        public bool UserJamReportCreated { get; set; }

        [JsonProperty(PropertyName = "withHomework", NullValueHandling = NullValueHandling.Ignore)]
        public bool WithHomework { get; set; }

        [JsonProperty(PropertyName = "studentHomework", NullValueHandling = NullValueHandling.Ignore)]
        public StudentHomework StudentHomework { get; set; }

        [JsonProperty(PropertyName = "replayProgress", NullValueHandling = NullValueHandling.Ignore)]
        public ReplayProgressVo ReplayProgress { get; set; }
    }
}
