/*
 * Describes the state of a replay version: unknown at zero, then error, not ready and normal.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Interface;

namespace Tutor.Logic
{
    namespace Model
    {
        public enum ReplayVersionState
        {
            ReplayVersionStateUnknown = 0,
            ReplayVersionStateError = 1,
            ReplayVersionStateNotReady = 2,
            ReplayVersionStateNormal = 3,
        }
    }
}
