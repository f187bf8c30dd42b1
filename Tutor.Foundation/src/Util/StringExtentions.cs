/* Text helpers for laying out chat messages. */
namespace Tutor.Foundation.Util
{
    public static class StringExtentions
    {
        // A no-break space, so an indent built from it is kept when the text is wrapped.
        public const string SpacePlaceholder = "\u00A0";
    }
}
