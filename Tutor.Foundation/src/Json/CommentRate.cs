/*
 * The overall rating of a student's comment on an episode, sent by the server as a lowercase
 * string ("good", "medium", "inferior"); the description is the text shown.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Tutor.Foundation.Json.Converter;

namespace Tutor.Foundation.Json
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum CommentRate
    {
        Undefined,

        [Description("好评")]
        Good,

        [Description("中评")]
        Medium,

        [Description("差评")]
        Inferior
    }
}
