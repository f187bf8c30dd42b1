/*
 * Content of a page log. Debug entries skip real-time analytics.
 */
namespace Tutor.UI.Web.Params
{
    public class LogCreatedEventArg
    {
        public bool Debug { get; set; }
        public string Content { get; set; }
    }
}
