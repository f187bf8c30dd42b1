/*
 * The command codes of each room kind, read once from the LargeProto, SmallProto and
 * TutorialProto attributes on the CommandType fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Tutor.Foundation.Proto
{
    public static class CommandTypeExtension
    {
        /// <summary>
        /// Each set is built the first time Value is read, and only once even under concurrent
        /// reads, because Lazy defaults to thread-safe creation. The same instance is returned
        /// afterwards, so a change made to it is seen by every later reader.
        /// </summary>
        public static readonly Lazy<HashSet<CommandType>> LargeCommandTypes = new Lazy<HashSet<CommandType>>(CommandTypesWith<LargeProtoAttribute>);

        public static readonly Lazy<HashSet<CommandType>> SmallCommandTypes = new Lazy<HashSet<CommandType>>(CommandTypesWith<SmallProtoAttribute>);

        public static readonly Lazy<HashSet<CommandType>> TutorialCommandTypes = new Lazy<HashSet<CommandType>>(CommandTypesWith<TutorialProtoAttribute>);

        private static HashSet<CommandType> CommandTypesWith<TAttribute>() where TAttribute : Attribute
        {
            // Scans the public static fields of CommandType; each field marked with TAttribute
            // adds its value, and equal values are kept once.
            return new HashSet<CommandType>(typeof(CommandType).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => field.GetCustomAttribute<TAttribute>() != null)
                .Select(field => (CommandType)field.GetValue(null)));
        }
    }
}
