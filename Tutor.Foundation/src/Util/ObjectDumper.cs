/*
 * Writes an object out as JSON text, for logs.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Util
{
    public static class ObjectDumper
    {
        public static string Dump(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
