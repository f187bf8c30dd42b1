/*
 * Gives a navigable page a settable GoBackSteps count that it carries.
 */
using System.Windows;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Tutor.Logic.List;

namespace Tutor.Logic
{
    namespace View
    {
        public interface INavigation
        {
            int GoBackSteps
            {
                get;
                set;
            }
        }

    }
}
