/*
 * Carries one time value as a 64-bit integer.
 */
namespace Tutor.UI.Web.Params
{
  public class TimeInfo
  {
    public long Time { get; set; }
  }
}
