/*
 * Observable model of the chosen camera, speaker and microphone ids plus the microphone
 * auto-volume switch; Set raises PropertyChanged so bound views update. With OptIn, only members
 * marked JsonProperty are serialized, and Id is kept out of both JSON and XML.
 */
using System.Xml.Serialization;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Tutor.Foundation.Interface;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Device : ObservableObject, IHasId
    {
        private int _id;
        [XmlIgnore]
        [JsonIgnore]
        public int Id
        {
            get => _id;
            set => Set(ref _id, value);
        }

        private string _cameraId;
        /// <summary>
        /// A null id is left out of the JSON rather than written as null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "CameraId")]
        public string CameraId
        {
            get => _cameraId;
            set => Set(ref _cameraId, value);
        }

        private string _speakerId;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "SpeakerId")]
        public string SpeakerId
        {
            get => _speakerId;
            set => Set(ref _speakerId, value);
        }

        private string _micphoneId;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "MicphoneId")]
        public string MicphoneId
        {
            get => _micphoneId;
            set => Set(ref _micphoneId, value);
        }

        private bool _micAutoVolume;
        /// <summary>
        /// A bool is never null, so this value is always written, false included.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "MicAutoVolume")]
        public bool MicAutoVolume
        {
            get => _micAutoVolume;
            set => Set(ref _micAutoVolume, value);
        }
    }
}
