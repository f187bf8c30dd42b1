/*
 * Outcome of an update check: no newer version, a newer version the user may take, or a version
 * below the minimum that must be replaced.
 */
namespace Tutor.Logic.Update
{
    public enum UpdateState
    {
        NoUpdate,
        AskUpdate,
        ForceUpdate,
    }
}
