/*
 * Text that the page asks the host to show as a toast.
 */
namespace Tutor.UI.Web.Params
{
    public class ToastParam
    {
        public string Content { get; set; }
    }
}
