/*
 * Identifies a subject by ID and name and flags whether it is a programming course, parsed from
 * JSON with change notification per property.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 科目值对象
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class SubjectVo : ObservableObject
    {
        private int _id;
        private string _name;
        private bool _programming;

        /// <summary>
        /// 科目ID
        /// </summary>
        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id
        {
            get { return _id; }
            // No equality override exists here, so two SubjectVo objects with the same Id are
            // still distinct to Set and to collections.
            set { Set(() => Id, ref _id, value); }
        }

        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            get { return _name; }
            set { Set(() => Name, ref _name, value); }
        }

        /// <summary>
        /// 是否是编程课
        /// </summary>
        [JsonProperty(PropertyName = "programming", NullValueHandling = NullValueHandling.Ignore)]
        public bool Programming
        {
            get { return _programming; }
            // An absent or null programming field leaves this false, the same as an explicit false
            // from the server.
            set { Set(() => Programming, ref _programming, value); }
        }
    }
}
