/*
 * Feature bits that can be switched on together.
 */
using System;

namespace Tutor.Foundation.Service
{
    /// <summary>
    /// With Flags, values combine by bitwise OR and are tested with &amp; or HasFlag. For example,
    /// LiveQuiz | PageState is 0x3, and its ToString gives "LiveQuiz, PageState".
    /// </summary>
    [Flags]
    public enum FeatureSetEnum
    {
        None                           = 0x00000000,
        LiveQuiz                       = 0x00000001,
        PageState                      = 0x00000002,
        EnterResult                    = 0x00000004,
        SingleQuestionQuiz             = 0x00000008,
        StraightCorrectSystemMessage   = 0x00000010,
        UnifiedQuiz                    = 0x00000020,
        SmallUnifiedQuiz               = 0x00000040,
        BlankFilling                   = 0x00000080,
        VideoMic                       = 0x00000100,
        InteractiveKeynote             = 0x00000200,
        LectureSpeaking                = 0x00000400,
        Ballot                         = 0x00000800,
        ImageMessage                   = 0x00001000,
        MultiSsrc                      = 0x00002000,
        EnglishQuiz                    = 0x00004000,
        LargeInteractiveKeynote        = 0x00008000,
        MultiSsrcV2                    = 0x00010000,
        RolePlay                       = 0x00020000,
        WidgetSpeaking                 = 0x00040000,
        /// <summary>
        /// ~0 sets all 32 bits, so All is -1 as an int and includes bits that name no member.
        /// Testing HasFlag(All) on a combination of named flags is always false.
        /// </summary>
        All                            = ~None
    }
}
