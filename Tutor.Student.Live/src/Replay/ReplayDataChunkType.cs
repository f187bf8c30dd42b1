/*
 * Maps the short prefixes carried in data chunk keys back to ReplayDataChunkType values and
 * provides small helpers over the list of types. The map is built once, by reflection, from the
 * DataChunkTypePrefixAttribute on each enum field.
 */
using System;
using System.Collections.Generic;

namespace Tutor.Student.Replay
{
    /// <summary>
    /// Placed on enum fields; a field without it cannot be parsed from a key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal class DataChunkTypePrefixAttribute : Attribute
    {
        public string Prefix { get; set; }

        public DataChunkTypePrefixAttribute(string prefix)
        {
            Prefix = prefix;
        }
    }

    public static class ReplayDataChunkTypeExtension
    {
        private static readonly Dictionary<string, ReplayDataChunkType> PrefixMap;

        static ReplayDataChunkTypeExtension()
        {
            PrefixMap = new Dictionary<string, ReplayDataChunkType>();
            foreach (var fieldInfo in Enum.GetValues(typeof(ReplayDataChunkType)))
            {
                // Enum.GetValues boxes each value, so GetType() returns the enum type and GetField
                // finds the field by the value's name.
                var attributes =
                    (DataChunkTypePrefixAttribute[])
                        fieldInfo.GetType().GetField(fieldInfo.ToString())
                            .GetCustomAttributes(typeof (DataChunkTypePrefixAttribute), false);
                if (attributes.Length > 0)
                {
                    // Add throws on a repeated prefix, which fails the static constructor and with
                    // it every later use of this class.
                    PrefixMap.Add(attributes[0].Prefix, (ReplayDataChunkType)fieldInfo);
                }
            }
        }

        public static Tuple<ReplayDataChunkType, int, int> ParseDataChunkInfoFromKey(string key)
        {
            // Expects the form prefix:index:npt, so "p:3:1500" gives the type mapped to "p", index
            // 3 and NPT 1500. Too few parts, a part that is not a number, or an unknown prefix
            // throws.
            var infos = key.Split(':');
            var dataTypeInfo = infos[0];
            var indexInfo = int.Parse(infos[1]);
            var nptInfo = int.Parse(infos[2]);

            var dataType = PrefixMap[dataTypeInfo];

            return new Tuple<ReplayDataChunkType, int, int>(dataType, indexInfo, nptInfo);
        }

        /// <summary>
        /// 显示的素材顺序，最小优先开始拉取
        /// </summary>
        /// <returns></returns>
        public static List<ReplayDataChunkType> AllDataChunkTypes()
        {
            // A new list is built on every call, so callers may change it freely.
            List<ReplayDataChunkType> results = new List<ReplayDataChunkType>();
            results.Add(ReplayDataChunkType.UserData);
            results.Add(ReplayDataChunkType.VideoRtp);
            results.Add(ReplayDataChunkType.VideoRtcp);
            results.Add(ReplayDataChunkType.AudioRtp);
            results.Add(ReplayDataChunkType.AudioRtcp);
            return results;
        }

        public static bool IsVideoType(this ReplayDataChunkType type)
        {
            // True only for the two video types; the audio and chat types return false.
            return type == ReplayDataChunkType.VideoRtcp || type == ReplayDataChunkType.VideoRtp;
        }
    }
}
