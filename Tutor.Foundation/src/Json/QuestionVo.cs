/*
 * Holds one question as exchanged with the server: its ids, stem, source, type, difficulty,
 * creation time, material, reference answer, accessory list and the user's answer. Only properties
 * marked with JsonProperty take part in serialization, and the nested MaterialVo, AnswerVo,
 * OptionAccessoryVo and UserAnswerVo objects are read and written recursively under their keys.
 * Every setter goes through Set, so bound views hear only about real changes.
 */
using Newtonsoft.Json;
using GalaSoft.MvvmLight;
using System.Collections.Generic;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// Question record parsed from JSON; a key that is missing or null leaves its property at the
    /// default, so a question sent without "userAnswer" keeps UserAnswer null and one without
    /// "difficulty" reads as 0.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class QuestionVo : ObservableObject
    {

        #region Member_Field
        
        /// <summary>
        /// 题目唯一标识
        /// </summary>
        
	    private int _Id;
	
        /// <summary>
        /// 所属课程id
        /// </summary>
        
	    private int _CourseId;
	
        /// <summary>
        /// 题干
        /// </summary>
        
	    private string _Content;
	
        /// <summary>
        /// 出处
        /// </summary>
        
	    private string _ShortSource;
	
        /// <summary>
        /// 0:单选题　1:多选题　2:朗读句子　3:不定向选词填空　4:单词拼写　5:听句子选择　6:听单词选择　7:听句子选择图片
        /// </summary>
        
	    private QuestionType _Type;
	
        /// <summary>
        /// 0:简单　1:一般　2:较难
        /// </summary>
        
	    private int _Difficulty;
	
        /// <summary>
        /// 创建时间
        /// </summary>
        
	    private long _CreatedTime;
	
        /// <summary>
        /// 问题相关素材（更多信息参考素材协议）
        /// </summary>
        
	    private MaterialVo _Material;
	
        /// <summary>
        /// 参考答案
        /// </summary>
        
	    private AnswerVo _CorrectAnswer;
	
        /// <summary>
        /// 用作选项/正确选项/不定选词填空词/提示等等（数组顺序按每题设置）
        /// </summary>
        
	    private IEnumerable<OptionAccessoryVo> _Accessories;
	
        /// <summary>
        /// 用户作答
        /// </summary>
        
	    private UserAnswerVo _UserAnswer;
	
        #endregion

        #region Member_Functions

        /// <summary>
        /// 题目唯一标识
        /// </summary>
        /// <returns>"Id", "int32", null /data/ "题目ID"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id
        {
            get
            {
				return this._Id;
            }
            set {
				this.Set(ref this._Id, value, "Id");
            }
        }

        /// <summary>
        /// 所属课程id
        /// </summary>
        /// <returns>"CourseId", "int32", null /data/ "课程Id"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "courseId")]
        public int CourseId
        {
            // Read from "courseId"; an absent key and a sent 0 give the same value.
            get
            {
				return this._CourseId;
            }
            set {
				this.Set(ref this._CourseId, value, "CourseId");
            }
        }

        /// <summary>
        /// 题干
        /// </summary>
        /// <returns>"Content", "string", null /data/ "题干"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "content")]
        public string Content
        {
            // The stem text is stored exactly as received; nothing here parses or trims it.
            get
            {
				return this._Content;
            }
            set {
				this.Set(ref this._Content, value, "Content");
            }
        }

        /// <summary>
        /// 出处
        /// </summary>
        /// <returns>"ShortSource", "string", null /data/ "题源"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "shortSource")]
        public string ShortSource
        {
            get
            {
				return this._ShortSource;
            }
            set {
				this.Set(ref this._ShortSource, value, "ShortSource");
            }
        }

        /// <summary>
        /// 0:单选题　1:多选题　2:朗读句子　3:不定向选词填空　4:单词拼写　5:听句子选择　6:听单词选择　7:听句子选择图片
        /// </summary>
        /// <returns>"Type", "int32", Json.QuestionType /data/ "题目类型"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public QuestionType Type
        {
            get
            {
				return this._Type;
            }
            // Type is an enum; the JSON integer is mapped onto QuestionType by its number, and no
            // converter is attached to this property.
            set {
				this.Set(ref this._Type, value, "Type");
            }
        }

        /// <summary>
        /// 0:简单　1:一般　2:较难
        /// </summary>
        /// <returns>"Difficulty", "int32", null /data/ "难度"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "difficulty")]
        public int Difficulty
        {
            get
            {
				return this._Difficulty;
            }
            // Stored as received with no range check, so a number outside the listed levels is
            // kept unchanged.
            set {
				this.Set(ref this._Difficulty, value, "Difficulty");
            }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        /// <returns>"CreatedTime", "int64", null /data/ "创建时间"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "createdTime")]
        public long CreatedTime
        {
            get
            {
				return this._CreatedTime;
            }
            // Kept as the raw long from JSON; no conversion to a date happens here.
            set {
				this.Set(ref this._CreatedTime, value, "CreatedTime");
            }
        }

        /// <summary>
        /// 问题相关素材（更多信息参考素材协议）
        /// </summary>
        /// <returns>"Material", "MaterialVo", null /data/ "Material"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "material")]
        public MaterialVo Material
        {
            get
            {
				return this._Material;
            }
            // Replacing Material raises PropertyChanged for this property only; changes made
            // inside the existing nested object raise nothing on QuestionVo.
            set {
				this.Set(ref this._Material, value, "Material");
            }
        }

        /// <summary>
        /// 参考答案
        /// </summary>
        /// <returns>"CorrectAnswer", "AnswerVo", null /data/ "参考答案"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctAnswer")]
        public AnswerVo CorrectAnswer
        {
            get
            {
				return this._CorrectAnswer;
            }
            // After parsing, the reference answer and UserAnswer.Answer are separate AnswerVo
            // instances, and nothing in this class compares them.
            set {
				this.Set(ref this._CorrectAnswer, value, "CorrectAnswer");
            }
        }

        /// <summary>
        /// 用作选项/正确选项/不定选词填空词/提示等等（数组顺序按每题设置）
        /// </summary>
        /// <returns>"Accessories", "array", Tutor.Json.OptionAccessoryVo /data/ "附件列表"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "accessories")]
        public IEnumerable<OptionAccessoryVo> Accessories
        {
            // Declared as IEnumerable, so the serializer fills it with a list built from the JSON
            // array, keeping the array order as it was sent.
            get
            {
				return this._Accessories;
            }
            // Set compares references, so a new sequence with the same items still raises
            // PropertyChanged, while adding to the list behind it raises nothing.
            set {
				this.Set(ref this._Accessories, value, "Accessories");
            }
        }

        /// <summary>
        /// 用户作答
        /// </summary>
        /// <returns>"UserAnswer", "UserAnswerVo", null /data/ "UserAnswer"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userAnswer")]
        public UserAnswerVo UserAnswer
        {
            get
            {
				return this._UserAnswer;
            }
            // Null is allowed here and is left out when the question is written back to JSON.
            set {
				this.Set(ref this._UserAnswer, value, "UserAnswer");
            }
        }

        #endregion

    }

}
