/*
 * Declares the full JSON shape of one episode: schedule times, category and status, teacher, live
 * and replay data, room status, ticket, room key, refund flag, fee and keynote info. Three
 * converters turn strings into enums. The category and status converters map fixed lowercase words
 * and fall back to Unknown. The user type converter parses any enum name, ignoring case, and falls
 * back to the value it was handed. Each converter writes an enum back with ToString, which gives
 * its name, or its number when no member has that value.
 */
using System;
using Newtonsoft.Json;
using Tutor.Foundation.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class EpisodeDetailVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Start and end times are longs with nulls ignored, so a missing or null time reads as 0
        /// rather than failing.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        public long StartTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endTime")]
        public long EndTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "category", ItemConverterType = typeof(EpisodeCategoryConverter))]
        public EpisodeCategory Category { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status", ItemConverterType = typeof(EpisodeStatusConverter))]
        public EpisodeStatus Status { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teacher")]
        public TeacherVO Teacher { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "liveInfo")]
        public LiveInfo LiveInfo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "replayInfo")]
        public EpisodeReplayInfoVO ReplayInfo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teacherRoomStatus")]
        public RoomStatusVO TeacherRoomStatus { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ticket")]
        public TicketVO Ticket { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "roomKey")]
        public RoomKey RoomKey { get; set; }

        /// <summary>
        /// true, false
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "refundable")]
        public bool Refundable { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "fee")]
        public EpisodeFeeVO Fee { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "keynoteInfo")]
        public EpisodeKeynoteInfoVO KeynoteInfo { get; set; }
    }

    public class EpisodeCategoryConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                return;

            writer.WriteValue(value.ToString());
        }

        /// <summary>
        /// CanConvert accepts every type, so the converter never declines a value by type; which
        /// values reach it depends only on where it is attached.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        /// <summary>
        /// Reads the current token's value as text and matches it exactly and case-sensitively.
        /// "lecture" gives Lecture, while "Lecture", a number or a null token all fall to Unknown.
        /// existingValue and objectType are not consulted.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A null token has a null Value. Turning it into a null string sends the switch to its
            // default branch instead of throwing.
            string enumValue = reader.Value == null ? null : reader.Value.ToString();
            switch (enumValue)
            {
                case "lecture":
                    return EpisodeCategory.Lecture;
                case "tutorial":
                    return EpisodeCategory.Tutorial;
                case "season":
                    return EpisodeCategory.Season;
                case "serial":
                    return EpisodeCategory.Serial;
                default:
                    return EpisodeCategory.Unknown;
            }
        }
    }

    /// <summary>
    /// Follows the category converter for EpisodeStatus, with the same null handling, exact
    /// matching and Unknown fallback.
    /// </summary>
    public class EpisodeStatusConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                return;

            writer.WriteValue(value.ToString());
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Only the lowercase words match: "cancelled" gives Cancelled, but "Cancelled",
            // "canceled" or null give Unknown.
            string enumValue = reader.Value == null ? null : reader.Value.ToString();
            switch (enumValue)
            {
                case "new":
                    return EpisodeStatus.New;
                case "completed":
                    return EpisodeStatus.Completed;
                case "cancelled":
                    return EpisodeStatus.Cancelled;
                case "failed":
                    return EpisodeStatus.Failed;
                default:
                    return EpisodeStatus.Unknown;
            }
        }
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class LiveInfo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "liveStartTime")]
        public long LiveStartTime { get; set; }
    }

    /// <summary>
    /// Both fields stay strings and no converter limits them to the listed values, so any other
    /// text is kept as sent.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class RoomStatusVO
    {
        /// <summary>
        /// "open", "shut"
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "roomStatus")]
        public string RoomStatus { get; set; }


        /// <summary>
        /// "PC","MOBILE","PAD"
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "deviceType")]
        public string DeviceType { get; set; }
    }

    /// <summary>
    /// Groups the TCP host and port, a signature string and the user type sent under "roomKey".
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class RoomKey
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "tcpHost")]
        public string TcpHost { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "tcpPort")]
        public int TcpPort { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "signature")]
        public string Signature { get; set; }

        /// <summary>
        /// The converter is bound on the property itself, so it handles this value directly.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userType")]
        [JsonConverter(typeof(UserTypeConverter))]
        public UserType UserType { get; set; }
    }

    public class UserTypeConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                return;

            writer.WriteValue(value.ToString());
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        /// <summary>
        /// Enum.TryParse with ignoreCase true accepts any member name in any case. It also accepts
        /// numeric text such as "3", which parses even when no member has that value. A null token
        /// or an unmatched name makes TryParse fail, and existingValue is returned unchanged.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            string enumValue = reader.Value == null ? null : reader.Value.ToString();
            UserType result;
            if (Enum.TryParse(enumValue, true, out result))
                return result;
            else
                return existingValue;
        }
    }

    /// <summary>
    /// No members are marked, so the "fee" object is read into an empty instance.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class EpisodeFeeVO
    {
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class EpisodeKeynoteInfoVO
    {
        /// <summary>
        /// unix time
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "createdTime")]
        public long CreatedTime { get; set; }

        /// <summary>
        /// Unlike the numeric type codes in the other shapes, this type is read as a string.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeId")]
        public int EpisodeId { get; set; }

        /// <summary>
        /// unix time
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "updatedTime")]
        public long UpdatedTime { get; set; }
    }

}
