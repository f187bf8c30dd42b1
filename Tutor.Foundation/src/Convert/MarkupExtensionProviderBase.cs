/*
 * Lets a converter be written inline in XAML as a markup extension that provides itself.
 */
using System;
using System.Windows.Markup;

namespace Tutor.Foundation.Convert
{
    public abstract class MarkupExtensionProviderBase : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
