/*
 * Page request that enables or disables the forum, with a reason.
 */
namespace Tutor.UI.Web.Params
{
    public class ToggleForumEnabledArg
    {
        public bool Enable { get; set; }
        public string Reason { get; set; }
    }
}
