/*
 * Key-value table request and reply shapes used by the table APIs. Maps is a list of pairs, so it
 * keeps order and may repeat a key. TableKeysParam serves both reading and deleting values.
 */
using System.Collections.Generic;

namespace Tutor.UI.Web.Params
{
    public class TableNameParam
    {
        public string TableName { get; set; }
    }

    public class TableKeysParam
    {
        public string TableName { get; set; }
        public List<string> Keys { get; set; }
    }

    public class TableParam
    {
        public string TableName { get; set; }
        public List<KeyValuePair<string, string>> Maps { get; set; }
    }

    public class TableKeyValues
    {
        public List<KeyValuePair<string, string>> Maps { get; set; }
    }
}
