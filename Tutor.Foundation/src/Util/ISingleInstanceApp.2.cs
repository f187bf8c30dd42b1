/*
 * Takes a list of command-line argument strings and returns a bool.
 */
namespace Tutor.Foundation.Util
{
    using System.Collections.Generic;

    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}
