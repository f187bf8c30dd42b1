/* Reads a value out of an object by a dot-separated path of property names, such as "teacher.nickname"; names match without regard to case. */
using System;
using System.Reflection;

namespace Tutor.UI.Web
{
    public static class KeyPathExtension
    {
        /// <summary>
        /// Returns null when a step of the path names no public property or reaches null.
        /// </summary>
        public static object ValueForKeyPath(this object obj, string keyPath)
        {
            var value = obj;
            foreach (var key in keyPath.Split('.'))
            {
                if (value == null)
                {
                    return null;
                }
                var property = value.GetType().GetProperty(key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || property.GetIndexParameters().Length > 0)
                {
                    return null;
                }
                value = property.GetValue(value);
            }
            return value;
        }
    }
}
