/*
 * Correct-count ranking in a teacher's quiz report.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TeacherCorrectCountRankVo
    {
    }
}
