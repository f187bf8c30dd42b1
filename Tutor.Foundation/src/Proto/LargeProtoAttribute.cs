/* Marks a CommandType code of the large lecture room. */
using System;

namespace Tutor.Foundation.Proto
{
    [AttributeUsage(AttributeTargets.Field)]
    public class LargeProtoAttribute : Attribute
    {
    }
}
