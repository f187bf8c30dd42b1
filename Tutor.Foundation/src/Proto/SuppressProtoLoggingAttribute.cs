/* Marks a high-frequency CommandType code whose messages are not logged. */
using System;

namespace Tutor.Foundation.Proto
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SuppressProtoLoggingAttribute : Attribute
    {
    }
}
