/* Names the public properties of a message class whose values are logged with it. */
using System;

namespace Tutor.Foundation.Proto
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ProtoLoggingAttribute : Attribute
    {
        public ProtoLoggingAttribute(params string[] propertyNames)
        {
            PropertyNames = propertyNames ?? new string[0];
        }

        public string[] PropertyNames { get; }
    }
}
