/*
 * Searches a resource dictionary and its merged dictionaries for one whose Source contains a given
 * text, and wraps the first match for key lookup.
 */
namespace Tutor.UI.View
{
    using System;
    using System.Windows;

    public class ResourceHelper
    {
        public static ResourceHelper FromResourceDictionary(ResourceDictionary dictionary, string source)
        {
            if (dictionary == null)
            {
                return null;
            }

            // The match is a substring test, so "Strings" also matches "/Res/Strings.en.xaml". The
            // root dictionary is checked before its merged ones.
            if (dictionary.Source != null && dictionary.Source.OriginalString.Contains(source))
            {
                return new ResourceHelper(dictionary);
            }

            // The search goes depth first, in merge order, and stops at the first hit.
            foreach (ResourceDictionary mergedDictionary in dictionary.MergedDictionaries)
            {
                var helper = FromResourceDictionary(mergedDictionary, source);
                if (helper != null)
                {
                    return helper;
                }
            }

            return null;
        }

        public object GetResource(string key)
        {
            if (_dict.Contains(key))
            {
                return _dict[key];
            }

            // A missing key returns an empty string, not null.
            return string.Empty;
        }

        private ResourceHelper(ResourceDictionary dict)
        {
            _dict = dict;
        }

        private readonly ResourceDictionary _dict;
    }
}
