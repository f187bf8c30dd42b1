/*
 * States of a replay version: unknown, error, not ready or normal.
 */
namespace Tutor.Logic.Model
{
    public enum ReplayVersionState
    {
        ReplayVersionStateUnknown = 0,
        ReplayVersionStateError = 1,
        ReplayVersionStateNotReady = 2,
        ReplayVersionStateNormal = 3
    }
}
