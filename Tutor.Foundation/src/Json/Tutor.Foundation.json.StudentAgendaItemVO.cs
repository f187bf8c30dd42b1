/*
 * Json.NET shapes for a student's paged agenda. StudentEpisodePage pairs StudentPageInfo paging
 * counts with a list of StudentAgendaItemVO, and EpisodeAgendaItemVO extends the item with a
 * category, a teacher, a replay flag and a tutorial phase. AgendaTypeConverter maps the agenda
 * type between its enum member name and JSON text, and DisplayLabel equality compares labels by
 * their text.
 */
using Tutor.Foundation.Json;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization.OptOut)]
    public class StudentAgendaItemVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName="type", ItemConverterType = typeof(AgendaTypeConverter))]
        public AgendaType Type { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName="id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName="name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "subName")]
        public string SubName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "subject")]
        public SubjectVO SubjectVO { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName="timeDesc")]
        public string TimeDesc { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "phase")]
        public string Phase { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "displayLabels")]
        public List<DisplayLabel> DispalyLabel { get; set; }
        
        /// <summary>
        /// Computed, not stored: true only when at least one display label is present, and a null
        /// or empty list both give false. With OptOut it is still written out as "Unread", but it
        /// has no setter, so it is not read back.
        /// </summary>
        public bool Unread {
            get { return DispalyLabel != null && DispalyLabel.Count > 0; }
        }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class EpisodeAgendaItemVO : StudentAgendaItemVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName="category", ItemConverterType = typeof(EpisodeCategoryConverter))]
        public EpisodeCategory Category {get;set;}

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName="teacherVO")]
        public TeacherVO TeacherVO { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName="replayReady")]
        public bool ReplayReady {get;set;}

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "tutorialPhase")]
        public string TutorialPhase { get; set;}
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class DisplayLabel : IEquatable<DisplayLabel>
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "text")]
        public string Text { get;set;}
        
        /// <summary>
        /// Labels with the same Text are equal, including two labels whose Text is null; a null
        /// argument is never equal. List&lt;DisplayLabel&gt;.Contains and IndexOf use this method,
        /// so they match labels by text.
        /// </summary>
        public bool Equals(DisplayLabel other)
        {
            if (other == null)
                return false;
            return other.Text == Text;
        }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class StudentPageInfo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "totalItem")]
        public int TotalItem { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "totalPage")]
        public int TotalPage { get; set; }

        /// <summary>
        /// Unlike its neighbours, this property name is lower case; the JSON key is still
        /// "pageSize".
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "pageSize")]
        public int pageSize { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "currentPage")]
        public int CurrentPage { get; set; }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class StudentEpisodePage
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "pageInfo")]
        public StudentPageInfo PageInfo { get; set; }

        /// <summary>
        /// Declared with the base type, so with no type handling set here Json.NET creates a
        /// StudentAgendaItemVO for each element, and fields that only EpisodeAgendaItemVO has are
        /// dropped.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "list")]
        public List<StudentAgendaItemVO> List { get; set; }
    }

    public class AgendaTypeConverter : JsonConverter
    {
        /// <summary>
        /// Writes the value's ToString text, which for an enum is its member name; a null value
        /// writes nothing.
        /// </summary>
        public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                return;
            writer.WriteValue(value.ToString());
        }

        /// <summary>
        /// Accepts every type, so the converter applies wherever it is attached.
        /// </summary>
        public override bool CanConvert (Type objectType)
        {
            return true;
        }

        public override object ReadJson (JsonReader reader,Type objectType, object existingValue, 
            JsonSerializer serializer)
        {
			// Letter case is ignored, and Enum.TryParse also accepts a numeric string, so a number
			// token converts to the enum value with that number.
			AgendaType category;
			// The value of the current token is read without advancing the reader; unknown names
			// yield null.
			if (!Enum.TryParse(reader.Value == null ? null : reader.Value.ToString(), true, out category))
                return null;
            return category;
        }
    }
}
