/*
 * A student's English quiz report as the server returns it.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class EnglishQuizReportVo
    {
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class EnQuizTeacherReportVo
    {
    }
}
