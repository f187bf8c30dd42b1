/*
 * Pairs a list of correct-rate ranking rows with the current user's own row. MyRank is read as a
 * separate object and is not looked up in Items, so a change to one does not show in the other.
 * MyRank stays null when its key is missing or null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GalaSoft.MvvmLight;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CorrectRateRankListVo: ObservableObject
    {
        private List<CorrectRateRankListItemVo> _items;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "items")]
        public List<CorrectRateRankListItemVo> Items
        {
            get { return _items; }
            set { Set(ref _items , value , "Items" ); }
        }
        private CorrectRateRankListItemVo _myRank;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "myRank")]
        public CorrectRateRankListItemVo MyRank
        {
            get { return _myRank; }
            set { Set(ref _myRank , value , "MyRank" ); }
        }
    }
}
