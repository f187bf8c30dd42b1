using System;
using System.ComponentModel;
using System.Reflection;

namespace Tutor.Foundation.Util.Extension
{
    public static class EnumExtension
    {
        /// <summary>
        /// The [Description] text of the value's field, or its name when it has none.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? value.ToString();
        }

        /// <summary>
        /// A 0-1 ratio as a whole percentage, rounded.
        /// </summary>
        public static int ToPercentage(this double ratio)
        {
            return (int)Math.Round(ratio * 100, MidpointRounding.AwayFromZero);
        }
    }
}
