/*
 * Packs arguments and a callback name into one JSON object for a web view call; for example
 * WebViewParam<string> with Arguments ["a","b"] and Callback "cb" serializes to
 * {"arguments":["a","b"],"callback":"cb"}.
 */
using Newtonsoft.Json;
using GalaSoft.MvvmLight;
using System.Collections.Generic;

namespace Tutor.Foundation.Json
{

    [JsonObject(MemberSerialization.OptIn)]
    public class WebViewParam<T> : ObservableObject
    {

        #region Member_Field

        /// <summary>
        /// Elements keep their list order in the output, and each element is serialized by its own
        /// type's rules.
        /// </summary>
        private List<T> _Arguments;

        private string _Callback;
	
        #endregion

        #region Member_Functions
        
        /// <summary>
        /// js中的argument顺序和参数顺序要相同，object称为那种带name和value的对象
        /// </summary>
        /// <returns>"Arguments", "array", Object /data/ "参数列表"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "arguments")]
        public List<T> Arguments
        {
            get
            {
				return this._Arguments;
            }
            set {
				this.Set(ref this._Arguments, value, "Arguments");
            }
        }

        /// <summary>
        /// js的回调函数，字符写成js支持的格式即可，参数不需要指定
        /// </summary>
        /// <returns>"Callback", "string", null /data/ "回调"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "callback")]
        public string Callback
        {
            // A null Callback is omitted from the JSON rather than written as null.
            get
            {
				return this._Callback;
            }
            set {
				this.Set(ref this._Callback, value, "Callback");
            }
        }

        #endregion

    }

}
