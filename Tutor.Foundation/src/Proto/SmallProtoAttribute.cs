/* Marks a CommandType code of the small lecture room. */
using System;

namespace Tutor.Foundation.Proto
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SmallProtoAttribute : Attribute
    {
    }
}
