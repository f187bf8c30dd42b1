/*
 * JSON model whose Main property maps the "main" key.
 */
using Newtonsoft.Json;

namespace Tutor.Logic.Agent
{
    public class Config
    {
        [JsonProperty("main")]
        public string Main { get; set; }
    }
}
