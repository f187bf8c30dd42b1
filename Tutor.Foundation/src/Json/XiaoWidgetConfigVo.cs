/*
 * Observable JSON payloads for a speaking widget and a zipped web view, all using camelCase keys
 * and OptIn serialization. They cover a config with ranking and inspiring flags and a text, and a
 * card state with an optional timer. There is also a card event with an optional duration, a score
 * event with stars, reward and score, and a web view's name, url and version. Null references and
 * null nullable values are omitted when written; value-type fields are always written.
 */
using System;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// Keys here are camelCase while the other Json models use PascalCase; Newtonsoft matches names
    /// case-insensitively when reading but writes exactly these keys.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class XiaoSpeakingWidgetConfigVo : ObservableObject
    {
        private bool _rankSupported;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rankSupported")]
        public bool RankSupported
        {
            get { return _rankSupported; }
            set { Set(ref _rankSupported, value); }
        }

        private bool _userInspiringOn;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userInspiringOn")]
        public bool UserInspiringOn
        {
            get { return _userInspiringOn; }
            set { Set(ref _userInspiringOn, value); }
        }

        private string _speakingText;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "speakingText")]
        public string SpeakingText
        {
            get { return _speakingText; }
            set { Set(ref _speakingText, value); }
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class XiaoSpeakingWidgetStateVo : ObservableObject
    {
        private long _cardId;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "cardId")]
        public long CardId
        {
            get { return _cardId; }
            set { Set(ref _cardId, value); }
        }

        private XiaoSpeakingWidgetState _state;
        /// <summary>
        /// This property carries no converter attribute, so how State is read and written depends
        /// on the enum type and the serializer settings.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "state")]
        public XiaoSpeakingWidgetState State
        {
            get { return _state; }
            set { Set(ref _state, value); }
        }

        private XiaoSpeakingWidgetStateTimerVo _timer;
        /// <summary>
        /// A null Timer is left out of the JSON rather than written as null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "timer")]
        public XiaoSpeakingWidgetStateTimerVo Timer
        {
            get { return _timer; }
            set { Set(ref _timer, value); }
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class XiaoSpeakingWidgetStateTimerVo : ObservableObject
    {
        /// <summary>
        /// StartTime and Duration are plain numbers whose units are not fixed here; both are always
        /// written, 0 included.
        /// </summary>
        private long _startTime;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        public long StartTime
        {
            get { return _startTime; }
            set { Set(ref _startTime, value); }
        }

        private int _duration;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "duration")]
        public int Duration
        {
            get { return _duration; }
            set { Set(ref _duration, value); }
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class XiaoSpeakingWidgetEventVo : ObservableObject
    {
        private long _cardId;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "cardId")]
        public long CardId
        {
            get { return _cardId; }
            set { Set(ref _cardId, value); }
        }

        /// <summary>
        /// Nullable so that an event without a duration omits the key, whereas the timer's int
        /// Duration always writes one.
        /// </summary>
        private int? _duration;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "duration")]
        public int? Duration
        {
            get { return _duration; }
            set { Set(ref _duration, value); }
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class SpeakingScoreWidgetEventVo : ObservableObject
    {
        private int _starCount;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "starCount")]
        public int StarCount
        {
            get { return _starCount; }
            set { Set(ref _starCount, value); }
        }

        private int _rewardScore;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rewardScore")]
        public int RewardScore
        {
            get { return _rewardScore; }
            set { Set(ref _rewardScore, value); }
        }

        private bool _isInspiringOn;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "isInspiringOn")]
        public bool IsInspiringOn
        {
            get { return _isInspiringOn; }
            set { Set(ref _isInspiringOn, value); }
        }

        private long _cardId;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "cardId")]
        public long CardId
        {
            get { return _cardId; }
            set { Set(ref _cardId, value); }
        }

        /// <summary>
        /// Score is a double while StarCount and RewardScore are ints, so only Score keeps
        /// fractions; all three are written even when 0.
        /// </summary>
        private double _score;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "score")]
        public double Score
        {
            get { return _score; }
            set { Set(ref _score, value); }
        }
    }

    /// <summary>
    /// Each of the three strings is omitted when null, and Version is carried as text, not parsed.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ZippedWebViewVo : ObservableObject
    {
        private string _name;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        private string _url;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "url")]

        public string Url
        {
            get { return _url; }
            set { Set(ref _url, value); }
        }

        private string _version;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "version")]

        public string Version
        {
            get { return _version; }
            set { Set(ref _version, value); }
        }
    }
}
