/*
 * Page request asking the host to create stroke pages.
 */
namespace Tutor.UI.Web.Params
{
    public class CreateStrokePageArg
    {
        /// <summary>
        ///创建一次页数 
        /// </summary>
        public int PageCount { get; set; }
    }
}
