/*
 * Hands external command-line arguments to the app and returns a bool result.
 */
namespace Tutor.Foundation.Util
{
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(System.Collections.Generic.IList<string> args);
    }
}
