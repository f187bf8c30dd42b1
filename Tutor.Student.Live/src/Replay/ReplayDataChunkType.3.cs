/*
 * Defines the five replay stream kinds plus an End marker, and gives each stream kind a short
 * prefix through an attribute. A static constructor reads these attributes by reflection into a
 * prefix-to-kind map. ParseDataChunkInfoFromKey uses that map to turn keys of the form
 * "prefix:int:int" back into a kind and two numbers.
 */
using System;
using System.Collections.Generic;

namespace Tutor.Student.Replay
{
    /// <summary>
    /// For replay and live play
    /// </summary>
    public enum ReplayDataChunkType
    {
        /// <summary>
        /// Prefixes must be unique: a repeated one makes the static constructor's Add throw, and
        /// the type becomes unusable.
        /// </summary>
        [DataChunkTypePrefix("VP")]
        VideoRtp,

        [DataChunkTypePrefix("VC")]
        VideoRtcp,

        [DataChunkTypePrefix("AP")]
        AudioRtp,

        [DataChunkTypePrefix("AC")]
        AudioRtcp,

        [DataChunkTypePrefix("U")]
        UserData,

        /// <summary>
        /// End has no prefix, so it is left out of PrefixMap; ReplayPacket.CompleteFlag uses it.
        /// </summary>
        End
    }

    /// <summary>
    /// Only For Audio and Video
    /// </summary>
    public enum StreamType
    {
        AudioOnly,
        VideoOnly,
        AudioVideo,
        ScreenCapture
    }

    /// <summary>
    /// Only enum fields can carry this attribute; the reflection loop below reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    class DataChunkTypePrefixAttribute : Attribute
    {
        public string Prefix { get; set; }

        public DataChunkTypePrefixAttribute(string prefix)
        {
            this.Prefix = prefix;
        }
    }


    public static class ReplayDataChunkTypeExtension
    {
        /// <summary>
        /// Filled once at type initialization and only read after that.
        /// </summary>
        private static readonly Dictionary<string, ReplayDataChunkType> PrefixMap;

        static ReplayDataChunkTypeExtension()
        {
            PrefixMap = new Dictionary<string, ReplayDataChunkType>();
            foreach (var type in Enum.GetValues(typeof(ReplayDataChunkType)))
            {
                // Finds the enum field by its name and reads its prefix attribute, if there is
                // one.
                var attributes = (DataChunkTypePrefixAttribute[])((ReplayDataChunkType)type).GetType().GetField(type.ToString()).GetCustomAttributes(typeof(DataChunkTypePrefixAttribute), false);
                if (attributes.Length > 0)
                {
                    PrefixMap.Add(attributes[0].Prefix, (ReplayDataChunkType)type);
                }
            }
        }

        public static Tuple<ReplayDataChunkType, int, int> ParseDataChunkInfoFromKey(string key)
        {
            // "U:3:7" gives (UserData, 3, 7). An unknown prefix throws KeyNotFoundException,
            // non-numeric parts throw FormatException, and fewer than three parts throw
            // IndexOutOfRangeException.
            var splits = key.Split(':');

            var key1 = splits[0];
            var key2 = int.Parse(splits[1]);
            var key3 = int.Parse(splits[2]);

            return new Tuple<ReplayDataChunkType, int, int>(PrefixMap[key1], key2, key3);
        }

        /// <summary>
        /// Returns a new list on each call, user data first and without End.
        /// </summary>
        public static List<ReplayDataChunkType> AllDataChunkTypes()
        {
            var types = new List<ReplayDataChunkType>();
            types.Add(ReplayDataChunkType.UserData);
            types.Add(ReplayDataChunkType.VideoRtp);
            types.Add(ReplayDataChunkType.VideoRtcp);
            types.Add(ReplayDataChunkType.AudioRtp);
            types.Add(ReplayDataChunkType.AudioRtcp);

            return types;
        }

        public static bool IsVideoType(this ReplayDataChunkType type)
        {
            return type == ReplayDataChunkType.VideoRtcp || type == ReplayDataChunkType.VideoRtp;
        }
    }
}
