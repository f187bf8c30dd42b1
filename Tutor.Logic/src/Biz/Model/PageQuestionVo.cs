/*
 * The question that goes with a single-question quiz's page, as carried in SingleQuestionQuizWithQuestionVo.
 */
using Newtonsoft.Json;

namespace Tutor.Logic.Biz.Model
{
    [JsonObject(MemberSerialization.OptIn)]
    public class PageQuestionVo
    {
    }
}
