/*
 * A lesson card record, as the lesson-card APIs return it; no caller reads its fields yet.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LessonCardVo
    {
    }
}
