/*
 * Logging hooks for protos: a check whether to log, name-value pairs with an out flag telling
 * whether a logging attribute was found, and the proto name.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using System.Collections.Generic;

    public interface IProtoLoggable
    {
        bool ShouldEnableLogging();
        Dictionary<string, string> GetLoggingValue(out bool hasLoggingAttribute);
        string GetProtoName();
    }
}
