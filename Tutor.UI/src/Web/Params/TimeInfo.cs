/*
 * Host UTC time in milliseconds, returned to the page.
 */
namespace Tutor.UI.Web.Params
{
    public class TimeInfo
    {
        public long Time { get; set; }
    }

}
