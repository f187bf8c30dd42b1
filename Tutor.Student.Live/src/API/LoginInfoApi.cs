/*
 * GETs the multi-device login info of the signed-in student: whether this session was kicked out
 * by a login elsewhere.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Student.API
{
    public class LoginInfoApi : BaseGetApi<LoginInfoVo>
    {
        protected override string RequestUrl => UrlFactory.GetLoginInfoUrl();
    }
}
