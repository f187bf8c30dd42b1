/*
 * Holds one agenda entry as it appears in the JSON payloads, using opt-in mapping so only the
 * attributed properties are read or written. Every property ignores nulls. On reading, a JSON null
 * leaves a property at its default. On writing, only reference-typed properties such as Title or
 * Teacher can be dropped, while ints, bools, enums and DateTimes are always written. StartTime and
 * EndTime pass through MillisecondEpochLocalTimeConverter instead of the default date handling.
 * ToEpisodeDetailVo turns the entry into an EpisodeDetailVo, copying a subset of the fields and
 * collapsing Phase into a coarser Status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;
using Tutor.Foundation.json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// With OptIn, any property added to this class without a JsonProperty attribute is skipped
    /// when reading and when writing.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AgendaItemVo
    {
        /// <summary>
        /// Type is an AgendaType enum, and ToEpisodeDetailVo copies it across unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "type", NullValueHandling = NullValueHandling.Ignore)]
        public AgendaType Type { get; set; }

        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public String Title { get; set; }

        [JsonProperty(PropertyName = "subtitle", NullValueHandling = NullValueHandling.Ignore)]
        public String Subtitle { get; set; }

        [JsonProperty(PropertyName = "subject", NullValueHandling = NullValueHandling.Ignore)]
        public SubjectVo SubjectVo { get; set; }

        [JsonProperty(PropertyName = "timeDesc", NullValueHandling = NullValueHandling.Ignore)]
        public String TimeDesc { get; set; }

        [JsonProperty(PropertyName = "phase", NullValueHandling = NullValueHandling.Ignore)]
        public EpisodePhase Phase { get; set; }

        /// <summary>
        /// The JSON key is displayLabels, but the property is spelled DispalyLabel, so any code
        /// that refers to it must use that spelling.
        /// </summary>
        [JsonProperty(PropertyName = "displayLabels", NullValueHandling = NullValueHandling.Ignore)]
        public List<DisplayLabel> DispalyLabel { get; set; }

        [JsonProperty(PropertyName = "startTime", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime StartTime { get; set; }

        [JsonProperty(PropertyName = "endTime", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime EndTime { get; set; }

        [JsonProperty(PropertyName = "ordinal", NullValueHandling = NullValueHandling.Ignore)]
        public int Ordinal { get; set; }

        [JsonProperty(PropertyName = "category", NullValueHandling = NullValueHandling.Ignore)]
        public EpisodeCategory Category { get; set; }

        [JsonProperty(PropertyName = "liveCategory", NullValueHandling = NullValueHandling.Ignore)]
        public EpisodeLiveCategory LiveCategory { get; set; }

        [JsonProperty(PropertyName = "teacherNickname", NullValueHandling = NullValueHandling.Ignore)]
        public String TeacherNickname { get; set; }

        [JsonProperty(PropertyName = "replayReady", NullValueHandling = NullValueHandling.Ignore)]
        public bool ReplayReady { get; set; }

        [JsonProperty(PropertyName = "roomKey", NullValueHandling = NullValueHandling.Ignore)]
        public RoomKey RoomKey { get; set; }

        [JsonProperty(PropertyName = "tutorialPhase", NullValueHandling = NullValueHandling.Ignore)]
        public string TutorialPhase { get; set; }

        [JsonProperty(PropertyName = "withHomework", NullValueHandling = NullValueHandling.Ignore)]
        public bool WithHomework { get; set; }

        [JsonProperty(PropertyName = "homeworkType", NullValueHandling = NullValueHandling.Ignore)]
        public HomeworkType HomeworkType { get; set; }

        [JsonProperty(PropertyName = "jamParticipated", NullValueHandling = NullValueHandling.Ignore)]
        public bool JamParticipated { get; set; }

        [JsonProperty(PropertyName = "userJamReportCreated", NullValueHandling = NullValueHandling.Ignore)]
        public bool UserJamReportCreated { get; set; }

        /// <summary>
        /// OpenMsBeforeStart and CloseMsAfterStart stay as raw long values; nothing in this class
        /// converts them or compares them with StartTime.
        /// </summary>
        [JsonProperty(PropertyName = "openMsBeforeStart", NullValueHandling = NullValueHandling.Ignore)]
        public long OpenMsBeforeStart { get; set; }

        [JsonProperty(PropertyName = "closeMsAfterStart", NullValueHandling = NullValueHandling.Ignore)]
        public long CloseMsAfterStart { get; set; }

        [JsonProperty(PropertyName = "teacher", NullValueHandling = NullValueHandling.Ignore)]
        public TeacherVo Teacher { get; set; }

        [JsonProperty(PropertyName = "replayMarkCount", NullValueHandling = NullValueHandling.Ignore)]
        public int ReplayMarkCount { get; set; }

        /// <summary>
        /// Builds a new EpisodeDetailVo from this entry, with Title becoming Name. Subtitle,
        /// TimeDesc, labels, homework, jam and replay fields are not carried over.
        /// </summary>
        public EpisodeDetailVo ToEpisodeDetailVo()
        {
            var episodeDetailVo = new EpisodeDetailVo
            {
                Category = this.Category,
                LiveCategory = this.LiveCategory,
                Type = this.Type,
                Name = this.Title,
                Id = this.Id,
                StartTime = this.StartTime,
                EndTime = this.EndTime,
                Teacher = this.Teacher,
                RoomKey = this.RoomKey
            };

            // Phase maps to Status in three ways. New and RoomOpened both become New, and
            // Completed stays Completed. Any other EpisodePhase value falls to Unknown. For
            // example, Phase RoomOpened yields Status New.
            if (this.Phase == EpisodePhase.New || this.Phase == EpisodePhase.RoomOpened)
            {
                episodeDetailVo.Status = EpisodeStatus.New;
            } else if (this.Phase == EpisodePhase.Completed)
            {
                episodeDetailVo.Status = EpisodeStatus.Completed;
            }
            else
            {
                episodeDetailVo.Status = EpisodeStatus.Unknown;
            }


            return episodeDetailVo;
        }
    }
}
