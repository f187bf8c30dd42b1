/*
 * Lets a message say whether it should be logged, what key/value pairs to log, and its name.
 */
using System.Collections.Generic;

namespace Tutor.Foundation.Proto.Interface
{
    public interface IProtoLoggable
    {
        bool ShouldEnableLogging();

        Dictionary<string, string> GetLoggingValue(out bool hasLoggingAttribute);

        string GetProtoName();
    }
}
