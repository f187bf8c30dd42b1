/*
 * Carries the result of one question group in an entrance test: the ID of its standard group, its
 * position, a relative score and a status, each parsed from JSON with its own change notification.
 */
using System;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 测评题组报告
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class EntranceExamQuestionReportVo : ObservableObject
    {
        private int _id;
        private int _index;
        private double _scoreRatio;
        private EntranceExamQuestionStatus _status;

        /// <summary>
        /// 对应标准题组ID
        /// </summary>
        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id
        {
            get { return _id; }
            set { Set(() => Id, ref _id, value); }
        }

        /// <summary>
        /// 题目顺序
        /// </summary>
        [JsonProperty(PropertyName = "index", NullValueHandling = NullValueHandling.Ignore)]
        public int Index
        {
            get { return _index; }
            // Taken as sent; nothing here checks that indices are unique or start at any given
            // value.
            set { Set(() => Index, ref _index, value); }
        }

        /// <summary>
        /// 答题相对分数
        /// </summary>
        [JsonProperty(PropertyName = "scoreRatio", NullValueHandling = NullValueHandling.Ignore)]
        public double ScoreRatio
        {
            get { return _scoreRatio; }
            // A double copied straight from JSON with no range enforced; a JSON null leaves it at
            // 0.
            set { Set(() => ScoreRatio, ref _scoreRatio, value); }
        }

        /// <summary>
        /// 题目状态
        /// </summary>
        [JsonProperty(PropertyName = "status", NullValueHandling = NullValueHandling.Ignore)]
        public EntranceExamQuestionStatus Status
        {
            get { return _status; }
            // No converter is attached to this property, so Json.NET's default enum handling
            // parses it, and a null leaves the enum's zero value.
            set { Set(() => Status, ref _status, value); }
        }
    }
}
