/*
 * Biz event sent to the page. Payload is the Base64 form of the biz bytes.
 */
namespace Tutor.UI.Web.Params
{
    public class BizCreatedEventArg
    {
        public string Key { get; set; }
        public string Payload { get; set; }
    }
}
