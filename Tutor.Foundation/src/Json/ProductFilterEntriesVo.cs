/*
 * Describes one product filter: its display name, the query name, the option list, a default
 * option id and the parent option ids.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ProductFilterEntriesVo: ObservableObject
    {
        /// <summary>
        /// A missing or null defaultOptionId leaves 0, and nothing here checks it against the ids
        /// in Options.
        /// </summary>
        private int _defaultOptionId;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "defaultOptionId")]
        public int DefaultOptionId
        {
            get { return _defaultOptionId; }
            set { Set(ref _defaultOptionId , value , "DefaultOptionId" ); }
        }
        private string _filterName;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "filterName")]
        public string FilterName
        {
            get { return _filterName; }
            set { Set(ref _filterName , value , "FilterName" ); }
        }
        /// <summary>
        /// Options keeps the JSON order. Assigning a new list raises PropertyChanged, but adding to
        /// the list does not.
        /// </summary>
        private List<OptionVo> _options;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "options")]
        public List<OptionVo> Options
        {
            get { return _options; }
            set { Set(ref _options , value , "Options" ); }
        }
        /// <summary>
        /// Kept as a raw JObject, so its keys and values stay untyped and callers must read and
        /// convert entries themselves. It is null when the key is absent.
        /// </summary>
        private JObject _parentOptionIds;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "parentOptionIds")]
        public JObject ParentOptionIds
        {
            get { return _parentOptionIds; }
            set { Set(ref _parentOptionIds , value , "ParentOptionIds" ); }
        }
        private string _queryName;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "queryName")]
        public string QueryName
        {
            get { return _queryName; }
            set { Set(ref _queryName , value , "QueryName" ); }
        }
    }
}
