/* Marks a CommandType code of the one-to-one (tutorial) room. */
using System;

namespace Tutor.Foundation.Proto
{
    [AttributeUsage(AttributeTargets.Field)]
    public class TutorialProtoAttribute : Attribute
    {
    }
}
