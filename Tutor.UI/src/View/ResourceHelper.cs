/*
 * Finds a resource dictionary by part of its source URI and reads values from it.
 * FromResourceDictionary searches depth-first: the given dictionary first, then each merged
 * dictionary in order. It returns the first dictionary whose Source contains the text, or null if
 * none does.
 */
using System;
using System.Windows;

namespace Tutor.UI.View
{
    public class ResourceHelper
    {
        public static ResourceHelper FromResourceDictionary(ResourceDictionary dictionary, string source)
        {
            if (null == dictionary)
            {
                return null;
            }

            if (null != dictionary.Source && dictionary.Source.OriginalString.Contains(source))
            {
                return new ResourceHelper(dictionary);
            }

            foreach (ResourceDictionary dict in dictionary.MergedDictionaries)
            {
                var helper = FromResourceDictionary(dict, source);
                if (null != helper)
                {
                    return helper;
                }
            }
            return null;
        }

        private ResourceHelper(ResourceDictionary dict)
        {
            _dict = dict;
        }

        public object GetResource(string key)
        {
            if (_dict.Contains(key))
            {
                return _dict[key];
            }
            // A missing key yields an empty string, not null.
            return String.Empty;
        }

        private readonly ResourceDictionary _dict;
    }
}
