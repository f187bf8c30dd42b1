/*
 * Property bags that name a table, optionally with a list of keys or a list of string key-value
 * pairs; TableKeyValues carries the pairs without any table name.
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
