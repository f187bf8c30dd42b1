/*
 * Details of one episode as the server sends them: id, name, times, kinds, status, teacher and the
 * key for entering its room.
 */
using System;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Tutor.Foundation.json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// Each setter goes through MvvmLight's ObservableObject.Set, which stores the value and raises
    /// PropertyChanged only when it differs from the current one, so assigning an equal value
    /// raises no event.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EpisodeDetailVo : ObservableObject
    {
        private int _id;
        private string _name;
        /// <summary>
        /// Unlike the long StartTime and EndTime in EpisodeDetailVO, these are DateTime fields,
        /// filled by MillisecondEpochLocalTimeConverter.
        /// </summary>
        private DateTime _startTime;
        private DateTime _endTime;
        private EpisodeCategory _category;
        private EpisodeLiveCategory _liveCategory;
        private AgendaType _type;
        private EpisodeStatus _status;
        private TeacherVo _teacher;
        /// <summary>
        /// RoomKey is the class from the Tutor.Foundation.json namespace imported above, holding
        /// the TCP host, port, signature and user type for joining the room.
        /// </summary>
        private RoomKey _roomKey;
        private bool _replayReady;

        /// <summary>
        /// Id stays 0 when the server leaves it out, because NullValueHandling.Ignore skips a
        /// missing or null value.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id
        {
            get { return _id; }
            set { Set(ref _id, value, "Id"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value, "Name"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime StartTime
        {
            get { return _startTime; }
            set { Set(ref _startTime, value, "StartTime"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endTime")]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime EndTime
        {
            get { return _endTime; }
            set { Set(ref _endTime, value, "EndTime"); }
        }

        /// <summary>
        /// Category, LiveCategory, Type and Status name no converter here, so they are read through
        /// the TolerantEnumConverter their enum types carry, not through the lowercase switch in
        /// EpisodeCategoryConverter.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "category")]
        public EpisodeCategory Category
        {
            get { return _category; }
            set { Set(ref _category, value, "Category"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "liveCategory")]
        public EpisodeLiveCategory LiveCategory
        {
            get { return _liveCategory; }
            set { Set(ref _liveCategory, value, "LiveCategory"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public AgendaType Type
        {
            get { return _type; }
            set { Set(ref _type, value, "Type"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public EpisodeStatus Status
        {
            get { return _status; }
            set { Set(ref _status, value, "Status"); }
        }

        /// <summary>
        /// Teacher is null when the server omits it, so callers must check before reading its
        /// members.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teacher")]
        public TeacherVo Teacher
        {
            get { return _teacher; }
            set { Set(ref _teacher, value, "Teacher"); }
        }

        /// <summary>
        /// RoomKey is null when absent, and then there are no connection details for the room.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "roomKey")]
        public RoomKey RoomKey
        {
            get { return _roomKey; }
            set { Set(ref _roomKey, value, "RoomKey"); }
        }

        /// <summary>
        /// ReplayReady is false both when the server says so and when the key is missing.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "replayReady")]
        public bool ReplayReady
        {
            get { return _replayReady; }
            set { Set(ref _replayReady, value, "ReplayReady"); }
        }
    }
}
