/*
 * Observable model of exercise progress grouped by episode. ExerciseStatisticsInfo holds
 * EpisodeStates, and each EpisodeState holds ExerciseStates. Each ExerciseState carries an
 * exercise id, a state code, an answer and an elapsed time. Lists left null are omitted from the
 * JSON.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Json
{    
     [JsonObject(MemberSerialization.OptIn)]
     public class ExerciseStatisticsInfo :ObservableObject,IHasId 
    {
        private int _id;

        /// <summary>
        /// Id is local only: XML and JSON serialization both skip it, so it never reaches the
        /// payload and stays 0 after reading.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public int  Id { get=>_id ; set=>Set(ref _id,value); }

        private List<EpisodeState> _episodeStates;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore,PropertyName ="EpisodeStates")]
        public List<EpisodeState> EpisodeStates
        {
            get=>_episodeStates;
            set=>Set(ref _episodeStates,value);
        }

    }

    /// <summary>
    /// Unlike the outer class, this one has no OptIn attribute, so Newtonsoft serializes every
    /// public property; a public property added later appears in the JSON even without
    /// JsonProperty.
    /// </summary>
    public class EpisodeState:ObservableObject 
    {
        
        private int _episodeId;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore,PropertyName ="EpisodeId")]
        public int  EpisodeId { get=>_episodeId; set=>Set(ref _episodeId,value); }

        private List<ExerciseState> _exerciseStates;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore,PropertyName ="ExerciseStates")]
        public List<ExerciseState> ExerciseStates { get=>_exerciseStates; set=>Set(ref _exerciseStates,value); }
    }


    /// <summary>
    /// This class also lacks OptIn. Its numeric fields are always written, since Ignore only drops
    /// nulls, and ExerciseId is a long while EpisodeId is an int.
    /// </summary>
    public class ExerciseState : ObservableObject
    {
        private long _exerciseId;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore,PropertyName ="ExerciseId")]
        public long ExerciseId { get=>_exerciseId; set=>Set( ref _exerciseId,value); }

        private int _state;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore,PropertyName ="State")]

        public int State { get => _state; set => Set(ref _state, value); }


        private string _answer;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore,PropertyName ="Answer")]
        public string Answer { get=>_answer; set=>Set(ref _answer,value); }

        private int _elapsedTime;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore,PropertyName ="ElapsedTime")]
        public int ElapsedTime { get=>_elapsedTime; set=>Set(ref _elapsedTime,value); }
    }
}
