/*
 * Lists every current stroke page id after a page is created.
 */
using System.Collections.Generic;

namespace Tutor.UI.Web.Params
{
    public class StrokePageCreatedArg
    {
        public List<int> CurrentStrokePageIds { get; set; }
    }
}
