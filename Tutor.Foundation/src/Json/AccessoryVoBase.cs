/*
 * Base of a question's accessory, carrying its type code; the codes for option accessories are
 * kept here.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class AccessoryVo : ObservableObject
    {
        public static int OptionType = 101;
        public static int RichOptionType = 102;

        private int _type;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public int Type
        {
            get { return _type; }
            set { Set(ref _type, value, "Type"); }
        }
    }
}
