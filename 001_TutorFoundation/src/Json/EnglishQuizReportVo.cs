/*
 * A student's English quiz report as the server returns it; no member is read yet.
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
