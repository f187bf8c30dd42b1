/*
 * Describes a piece of material by its id and an int content value, together with its accessories.
 * The accessories are typed as the AccessoryVo base, so an OptionAccessoryVo can appear among
 * them.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class MaterialVo : ObservableObject
    {
        private int _id;
        private int _content;
        /// <summary>
        /// Declared as IEnumerable, which Json.NET fills with a List. Assigning a new collection is
        /// the only change that Set reports.
        /// </summary>
        private IEnumerable<AccessoryVo> _accessories;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id
        {
            get { return _id; }
            set { Set(ref _id, value, "Id"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "content")]
        public int Content
        {
            get { return _content; }
            set { Set(ref _content, value, "Content"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "accessories")]
        public IEnumerable<AccessoryVo> Accessories
        {
            get { return _accessories; }
            set { Set(ref _accessories, value, "Accessories"); }
        }
    }
}
