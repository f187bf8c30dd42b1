/*
 * The microphone level and voice-activity flag of one recorded packet, as SpeakingEvaluator
 * raises them through OnSpeakLevel.
 */
using System;

namespace Tutor.Student.Audio
{
    public class SpeakLevelEventArgs : EventArgs
    {
        public SpeakLevelEventArgs(uint level, int vad)
        {
            Level = level;
            VAD = vad;
        }

        public uint Level { get; }
        public int VAD { get; }
    }
}
