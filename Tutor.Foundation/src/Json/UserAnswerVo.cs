/*
 * Records one user's answer to one question for a team: which question and its position, when it
 * was last answered, the chosen answer, the seconds spent and a completion flag. Properties
 * serialize under the camel-case keys in their attributes, and setters raise PropertyChanged only
 * on a real change, so a view bound to Flag or Time updates as the answer is edited.
 */
using Newtonsoft.Json;
using GalaSoft.MvvmLight;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// The ints here, such as TeamId and QuestionIndex, fall back to 0 when their key is absent or
    /// null, so an absent key and a sent 0 read the same.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UserAnswerVo : ObservableObject
    {

        #region Member_Field
        
        /// <summary>
        /// 小组ID
        /// </summary>
        
	    private int _TeamId;
	
        /// <summary>
        /// 题目id
        /// </summary>
        
	    private int _QuestionId;
	
        /// <summary>
        /// 题目顺序
        /// </summary>
        
	    private int _QuestionIndex;
	
        /// <summary>
        /// 答题时间
        /// </summary>
        
	    private string _LastAnswerTime;
	
        /// <summary>
        /// option_id数组（单选/多选有用；其他选ANSWER_UNKNOWN）
        /// </summary>
        
	    private AnswerVo _Answer;
	
        /// <summary>
        /// 答题所用时间(单位: 秒)
        /// </summary>
        
	    private int _Time;
	
        /// <summary>
        /// 0: 未完成　1: 未确定　2: 完成
        /// </summary>
        
	    private int _Flag;
	
        #endregion

        #region Member_Functions

        /// <summary>
        /// 小组ID
        /// </summary>
        /// <returns>"TeamId", "int32", null /data/ "小组ID"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamId")]
        public int TeamId
        {
            get
            {
				return this._TeamId;
            }
            set {
				this.Set(ref this._TeamId, value, "TeamId");
            }
        }

        /// <summary>
        /// 题目id
        /// </summary>
        /// <returns>"QuestionId", "int32", null /data/ "题目Id"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId
        {
            get
            {
				return this._QuestionId;
            }
            set {
				this.Set(ref this._QuestionId, value, "QuestionId");
            }
        }

        /// <summary>
        /// 题目顺序
        /// </summary>
        /// <returns>"QuestionIndex", "int32", null /data/ "题目下标"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionIndex")]
        public int QuestionIndex
        {
            get
            {
				return this._QuestionIndex;
            }
            set {
				this.Set(ref this._QuestionIndex, value, "QuestionIndex");
            }
        }

        /// <summary>
        /// 答题时间
        /// </summary>
        /// <returns>"LastAnswerTime", "string", null /data/ "上次回答时间"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lastAnswerTime")]
        public string LastAnswerTime
        {
            get
            {
				return this._LastAnswerTime;
            }
            // Kept as text exactly as the JSON held it; it is not parsed into a date, so no format
            // is checked.
            set {
				this.Set(ref this._LastAnswerTime, value, "LastAnswerTime");
            }
        }

        /// <summary>
        /// option_id数组（单选/多选有用；其他选ANSWER_UNKNOWN）
        /// </summary>
        /// <returns>"Answer", "array", int /data/ "答题ID列表"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answer")]
        public AnswerVo Answer
        {
            get
            {
				return this._Answer;
            }
            // Replaced as a whole; a null answer is left out of the output.
            set {
				this.Set(ref this._Answer, value, "Answer");
            }
        }

        /// <summary>
        /// 答题所用时间(单位: 秒)
        /// </summary>
        /// <returns>"Time", "int32", null /data/ "时间"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "time")]
        public int Time
        {
            // Whole seconds as an int; for example 95 means one minute and 35 seconds.
            get
            {
				return this._Time;
            }
            set {
				this.Set(ref this._Time, value, "Time");
            }
        }

        /// <summary>
        /// 0: 未完成　1: 未确定　2: 完成
        /// </summary>
        /// <returns>"Flag", "int32", null /data/ "标志"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "flag")]
        public int Flag
        {
            // Any int is accepted; values other than the three listed are stored without error.
            get
            {
				return this._Flag;
            }
            set {
				this.Set(ref this._Flag, value, "Flag");
            }
        }

        #endregion

    }

}
