/*
 * Carries a homework exercise reference: an exercise id, a course id, the exercise and analysis
 * page addresses and a lesson id. The first four round-trip through JSON under the keys in their
 * attributes; LessonId has no JsonProperty, so under opt-in serialization it is never read from or
 * written to JSON and holds only what code assigns.
 */
using Newtonsoft.Json;
using GalaSoft.MvvmLight;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class StudentHomeworkExerciseVo : ObservableObject
    {

        #region Member_Field
        
        /// <summary>
        /// 如果课后卡片未完成进入卡片中心时才有
        /// </summary>
        
	    private int _ExcerciseId;

        private int _ApeCourseId;

        private string _ExerciseUrl;
        private string _AnalysisUrl;
        private int _LessonId;
        #endregion

        #region Member_Functions

        /// <summary>
        /// 如果课后卡片未完成进入卡片中心时才有
        /// </summary>
        /// <returns>"ExcerciseId", "int32", null /data/ "练习Id"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "excerciseId")]
        public int ExcerciseId
        {
            // The key is spelled "excerciseId", so the JSON has to use that spelling; a missing
            // key leaves 0.
            get
            {
				return this._ExcerciseId;
            }
            set {
				this.Set(ref this._ExcerciseId, value, "ExcerciseId");
            }
        }

        /// <returns>"ApeCourseId", "int32", null /data/ "api课程编号"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "apeCourseId")]
        public int ApeCourseId
        {
            get
            {
				return this._ApeCourseId;
            }
            set {
				this.Set(ref this._ApeCourseId, value, "ApeCourseId");
            }
        }

        /// <returns>"ExerciseUrl", "string", null /data/ "练习页面url"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "exerciseUrl")]
        public string ExerciseUrl
        {
            // The page address is kept as a plain string; it is not validated or parsed as a URI
            // here.
            get
            {
				return this._ExerciseUrl;
            }
            set {
				this.Set(ref this._ExerciseUrl, value, "ExerciseUrl");
            }
        }

        /// <returns>"AnalysisUrl", "string", null /data/ "练习分析页面"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "analysisUrl")]
        public string AnalysisUrl
        {
            // Handled the same way as ExerciseUrl; a null value is left out of the output.
            get
            {
				return this._AnalysisUrl;
            }
            set {
				this.Set(ref this._AnalysisUrl, value, "AnalysisUrl");
            }
        }

        /// <summary>
        /// api 直播课程中包含课程id
        /// </summary>
        /// <returns>int</returns>
        public int LessonId
        {
            // Changes still raise PropertyChanged, so bindings see it even though it never appears
            // in JSON.
            get
            {
                return this._LessonId;
            }
            set
            {
                this.Set(ref this._LessonId, value, "LessonId");
            }
        }

        #endregion

    }

}
