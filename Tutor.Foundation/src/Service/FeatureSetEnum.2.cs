/*
 * Feature bit flags; each member other than None and All is a distinct single bit from 0x1 to
 * 0x40000, so members combine with |, e.g. LiveQuiz | PageState | EnterResult = 7.
 */
namespace Tutor.Foundation.Service
{
    using System;

    [Flags]
    public enum FeatureSetEnum
    {
        /// <summary>
        /// All is -1, with every bit set, so All.HasFlag returns true for every member.
        /// </summary>
        All = -1,
        Ballot = 0x800,
        BlankFilling = 0x80,
        EnglishQuiz = 0x4000,
        EnterResult = 4,
        ImageMessage = 0x1000,
        InteractiveKeynote = 0x200,
        LargeInteractiveKeynote = 0x8000,
        LectureSpeaking = 0x400,
        LiveQuiz = 1,
        MultiSsrc = 0x2000,
        MultiSsrcV2 = 0x10000,
        None = 0,
        PageState = 2,
        RolePlay = 0x20000,
        SingleQuestionQuiz = 8,
        SmallUnifiedQuiz = 0x40,
        StraightCorrectSystemMessage = 0x10,
        UnifiedQuiz = 0x20,
        VideoMic = 0x100,
        WidgetSpeaking = 0x40000
    }
}
