/*
 * Pairs one page of a student's schedule items with its paging figures, both parsed from JSON.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 可参与、已参与情境页数据
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class StudentEpisodePage : ObservableObject
    {
        private StudentPageInfo _pageInfo;
        private List<StudentAgendaItemVo> _list;

        /// <summary>
        /// 分页信息
        /// </summary>
        [JsonProperty(PropertyName = "pageInfo", NullValueHandling = NullValueHandling.Ignore)]
        public StudentPageInfo PageInfo
        {
            get { return _pageInfo; }
            set { Set(() => PageInfo, ref _pageInfo, value); }
        }

        /// <summary>
        ///情境列表项
        /// </summary>
        [JsonProperty(PropertyName = "list", NullValueHandling = NullValueHandling.Ignore, ItemConverterType = typeof(EpisodePageItemConverter))]
        public List<StudentAgendaItemVo> List
        {
            get
            {
                return _list;
            }
            set
            {
                // Each element is read through EpisodePageItemConverter, and the base element type
                // lets the list hold episode and Jam subclasses; Set compares by reference, so
                // replacing the list notifies while adding to it does not.
                Set(() => List, ref _list, value);
            }
        }
    }
}
