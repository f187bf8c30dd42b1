/*
 * Toolbar item ids that the page wants enabled.
 */
using System.Collections.Generic;

namespace Tutor.UI.Web.Params
{
    public class ToggleToolbarItemsEnabled
    {
        public List<int> EnabledIds{ get; set; }
    }
}
