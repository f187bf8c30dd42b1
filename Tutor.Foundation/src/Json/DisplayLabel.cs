/*
 * A display label with one text, parsed from JSON, whose equality compares only that text.
 */
using System;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 显示标签
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class DisplayLabel : ObservableObject, IEquatable<DisplayLabel>
    {
        private string _text;

        /// <summary>
        /// 显示文本
        /// </summary>
        [JsonProperty(PropertyName = "text", NullValueHandling = NullValueHandling.Ignore)]
        public string Text
        {
            get { return _text; }
            set { Set(() => Text, ref _text, value); }
        }

        public bool Equals(DisplayLabel other)
        {
            // The cast to object keeps this null test a plain reference check.
            if ((object)other == null)
            {
                return false;
            }
            // String == is ordinal, so labels match only on exact text and two null texts count as
            // equal; List<DisplayLabel>.Contains and IndexOf use this method.
            return other.Text == Text;
        }
    }
}
