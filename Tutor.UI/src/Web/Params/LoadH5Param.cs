/*
 * Address of a page that the page asks the host to load.
 */
namespace Tutor.UI.Web.Params
{
    public class LoadH5Param
    {
        public string Url { get; set; }
    }
}
