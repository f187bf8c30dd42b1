/*
 * Names the kinds of H5 dialog the client can show, with Unknown as the implicit zero value.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json;

namespace Tutor.Logic.Message
{
    public enum H5DialogMessageType
    {
        Unknown,
        Speaking,
        SignIn,
        FullAttendance,
        ExerciseResult,
        CoinToast,
        Path,
    }
}
