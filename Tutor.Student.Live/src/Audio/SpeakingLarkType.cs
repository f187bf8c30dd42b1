/*
 * Speaking modes, of which only PrimaryWidget carries a Description text.
 */
using System.ComponentModel;

namespace Tutor.Student.Audio
{
    public enum SpeakingLarkType
    {
        Old = 0,

        [Description("primary-widget")]
        PrimaryWidget = 1,

        Homework = 2,
    }
}
