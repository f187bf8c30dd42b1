/*
 * Holds a lesson difficulty level as an ID and a name read from JSON, raising a change
 * notification when either changes.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 难度/档次值对象
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class LessonLevelVo : ObservableObject
    {
        private int _id;
        private string _name;

        /// <summary>
        /// 难度/档次ID
        /// </summary>
        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id
        {
            get { return _id; }
            set { Set(() => Id, ref _id, value); }
        }

        /// <summary>
        /// 难度/档次名称
        /// </summary>
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            get { return _name; }
            // Set compares strings by value, so assigning an equal name held in a different string
            // instance raises no notification.
            set { Set(() => Name, ref _name, value); }
        }
    }
}
