/*
 * Pairs a level ID with its display name, both read from JSON, and raises a change notification
 * for each property only when its value really changes.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 基础水平档次值对象
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class BasicLevelVo : ObservableObject
    {
        private int _id;
        private string _name;

        /// <summary>
        /// 档次ID
        /// </summary>
        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id
        {
            get { return _id; }
            // A null id in the JSON is skipped, so Id stays 0, the same as when the field is
            // absent.
            set { Set(() => Id, ref _id, value); }
        }

        /// <summary>
        /// 档次名称
        /// </summary>
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            get { return _name; }
            set { Set(() => Name, ref _name, value); }
        }
    }
}
