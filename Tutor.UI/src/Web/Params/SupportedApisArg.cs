/*
 * Carries the list of advertised API names back to the page.
 */
using System.Collections.Generic;

namespace Tutor.UI.Web.Params
{
    public class SupportedApisArg
    {
        public List<string> Apis { get; set; }
    }
}
