/*
 * Id and nickname pair read from and written to JSON under "id" and "nickname"; a null Nickname is
 * left out of the output, and setters raise PropertyChanged only when a value really changes.
 */
using Newtonsoft.Json;
using GalaSoft.MvvmLight;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class NickNameItem : ObservableObject
    {

        #region Member_Field


        /// <summary>
        /// Id is a value type, so it is always written, as 0 when unset.
        /// </summary>
        private int _Id;

        private string _Nickname;

        #endregion

        #region Member_Functions

        /// <returns>"Id", "int", null /data/ "Id"</returns>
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

        /// <returns>"Nickname", "string", null /data/ "昵称"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "nickname")]
        public string Nickname
        {
            get
            {
				return this._Nickname;
            }
            set {
				this.Set(ref this._Nickname, value, "Nickname");
            }
        }

        #endregion

    }

}
