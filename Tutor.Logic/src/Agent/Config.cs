/*
 * Holds one settable string, Main, as a plain configuration object.
 */
using Tutor.Foundation.Util;

namespace Tutor.Logic.Agent
{
    public class Config
    {
        public string Main { set; get; }
    }
}
