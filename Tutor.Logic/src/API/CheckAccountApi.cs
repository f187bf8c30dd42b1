/*
 * GETs whether the phone number belongs to a student account; a failed check carries status and
 * businessStatus in its JSON reply.
 */
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class CheckAccountApi : BaseGetApi<object>
    {
        private readonly string _phone;

        public CheckAccountApi(string phone)
        {
            _phone = phone;
        }

        protected override string RequestUrl => UrlFactory.FormatCheckAccountUrl(_phone);
    }
}
