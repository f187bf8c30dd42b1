/*
 * Holds login request values, raising change notifications through MVVM Light's ObservableObject
 * and writing them as JSON with Newtonsoft.Json. Each property keeps its value in a private field
 * and assigns it through Set.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// Opt-in mode serializes only members marked JsonProperty, so the backing fields stay out of
    /// the JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class UserLoginVo : ObservableObject
    {
        private string _email;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "email")]
        public string Email
        {
            get { return _email; }
            // Set raises PropertyChanged only when the new value differs from the stored one.
            set { Set(() => Email, ref _email, value); }
        }

        private string _phone;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "phone")]
        public string Phone
        {
            get { return _phone; }
            set { Set(() => Phone, ref _phone, value); }
        }

        private string _password;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "password")]
        public string Password
        {
            get { return _password; }
            set { Set(() => Password, ref _password, value); }
        }

        private bool _persistent;

        /// <summary>
        /// Ignoring nulls cannot apply to a bool, so false is still written.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "persistent")]
        public bool Persistent
        {
            get { return _persistent; }
            set { Set(() => Persistent, ref _persistent, value); }
        }

        private string _verification;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "verification")]
        public string Verification
        {
            get { return _verification; }
            set { Set(() => Verification, ref _verification, value); }
        }
        private string _token;
        /// <summary>
        /// A null token is omitted from the JSON rather than written as null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "token")]
        public string Token
        {
            get { return _token; }
            set { Set(() => Token, ref _token, value); }
        }
    }
}
