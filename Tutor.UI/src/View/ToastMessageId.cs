namespace Tutor.UI.View
{
    public enum ToastMessageId : long
    {
        /// <summary>
        /// Set to long.MinValue so no real message id can match it.
        /// </summary>
        Undefined = long.MinValue,

        // A toast that names no particular message.
        AnonymousMessage = 0,

        // A page's own toast (the older lecture page's notices).
        Reserved = 1,
    }
}
