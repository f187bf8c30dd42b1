/*
 * Fixes the verb to GET for API calls that send no body.
 */
using System.Net.Http;

namespace Tutor.Logic.API.Base
{
    public abstract class BaseGetApi<T> :
        BaseNoBodyApi<T>
    {
        protected BaseGetApi() : base(HttpMethod.Get) { }
    }
}
