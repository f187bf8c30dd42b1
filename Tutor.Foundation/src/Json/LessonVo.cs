/*
 * Describes one lesson as read from server JSON, including its membership flags, mentor setting
 * and attached teams. Only properties tagged with JsonProperty are mapped. Each raises
 * PropertyChanged through ObservableObject.Set when it is given a different value. JSON nulls are
 * skipped, so fields keep their defaults of 0, false or null.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]

    public class LessonVo:ObservableObject
    {
        private int _id;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id
        {
            get { return _id; }
            set { Set(ref _id, value); }
        }

        private string _name;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        private LessonCategory _category;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "category")]
        public LessonCategory Category
        {
            get { return _category; }
            set { Set(ref _category, value); }
        }

        /// <summary>
        /// Null bools are skipped, so GroupExisted, ClassExisted and WithMentor stay false unless
        /// the server sends true.
        /// </summary>
        private bool _groupExisted;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "groupExisted")]
        public bool GroupExisted
        {
            get { return _groupExisted; }
            set { Set(ref _groupExisted, value); }
        }

        private bool _classExisted;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "classExisted")]
        public bool ClassExisted
        {
            get
            {
                return _classExisted;

            }
            set
            {
                Set(ref _classExisted, value);
            }
        }

        private bool _withMentor;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "withMentor")]
        public bool WithMentor
        {
            get { return _withMentor; }
            set { Set(ref _withMentor, value); }
        }

        /// <summary>
        /// Team holds a single TeamVo and Teams holds an array. Both are stored as received, and
        /// nothing in this class links one to the other.
        /// </summary>
        private TeamVo _team;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "team")]
        public TeamVo Team
        {
            get { return _team; }
            set { Set(ref _team, value); }
        }

        /// <summary>
        /// Kept as the raw string the server sends. Nothing here maps it to WithMentor or to an
        /// enum.
        /// </summary>
        private string _mentorType;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "mentorType")]
        public string MentorType
        {
            get { return _mentorType; }
            set { Set(ref _mentorType, value); }
        }

        /// <summary>
        /// Set compares the array by reference. Assigning a new array raises PropertyChanged, but
        /// changing elements of the existing array in place does not.
        /// </summary>
        private TeamVo[] _teams;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teams")]
        public TeamVo[] Teams
        {
            get
            {
                return _teams;
            }
            set
            {
                Set(ref _teams, value);
            }
        }
    }

}
