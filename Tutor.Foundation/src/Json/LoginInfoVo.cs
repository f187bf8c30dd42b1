/*
 * Tells the client whether this login session has been kicked out and why, as a flag and a reason
 * text.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LoginInfoVo : ObservableObject
    {
        /// <summary>
        /// False when the JSON omits kickout or sends null, because Ignore leaves the default
        /// value.
        /// </summary>
        private bool _kickout;
        private string _reason;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "kickout")]
        public bool Kickout
        {
            get { return _kickout; }
            set { Set(ref _kickout, value, "Kickout"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "reason")]
        public string Reason
        {
            get { return _reason; }
            set { Set(ref _reason, value, "Reason"); }
        }
    }
}
