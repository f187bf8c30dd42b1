/*
 * Load request for a web app. The non-generic form keeps Query as raw JSON so that any shape
 * passes through.
 */
using Newtonsoft.Json.Linq;

namespace Tutor.UI.Web.Params
{
    public class LoadH5WebAppParam<T>
    {
        public string Url { get; set; }
        public T Query { get; set; }
    }

    public class LoadH5WebAppParam : LoadH5WebAppParam<JRaw>
    {
        public string QueryString
        {
            get
            {
                // A missing query reads as an empty string. Setting this wraps the text as raw
                // JSON without parsing it.
                return Query?.Value?.ToString() ?? string.Empty;
            }
            set
            {
                Query = new JRaw(value);
            }
        }
    }
}
