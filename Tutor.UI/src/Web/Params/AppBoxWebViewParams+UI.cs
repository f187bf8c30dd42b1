/*
 * Two single-string parameter holders: toast content and a URL to load.
 */
namespace Tutor.UI.Web.Params
{
  public class ToastParam
  {
    public string Content { get; set; }
  }

  public class LoadH5Param
  {
    public string Url { get; set; }
  }
}
