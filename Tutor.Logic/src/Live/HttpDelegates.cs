/*
 * Serves each engine web request by giving the engine's internal callback, the request and the
 * native callback pointer to a new EngineHttpApi, then starting it.
 */
using System;
using Tutor.EngineWrapper;

namespace Tutor.Logic.Live
{
    public class HttpDelegates : BaseHttpDelegates
    {
        public override void Execute(ExecutorInternalCallback internalCallback, HttpRequest request, IntPtr callback)
        {
            EngineHttpApi engineHttpApi = new EngineHttpApi(internalCallback, request, callback);
            engineHttpApi.Start();
        }
    }
}
