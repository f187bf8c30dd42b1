/*
 * A lesson card record, as the lesson-card APIs return it.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LessonCardVo
    {
    }
}
