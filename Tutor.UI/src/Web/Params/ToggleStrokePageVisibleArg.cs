/*
 * Page request to show or hide one stroke page at a given position and scale.
 */
namespace Tutor.UI.Web.Params
{
    public class ToggleStrokePageVisibleArg
    {
        public int StrokePageId { get; set; }
        public bool Visible { get; set; }
        public double Top { get; set; }
        public double Left { get; set; }
        public double Scale { get; set; }
    }
}
