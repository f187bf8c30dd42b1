// Stand-in for the native live engine wrapper (not the real engine), only the members the project calls.
using System;
using System.Runtime.InteropServices;

namespace Tutor.EngineWrapper
{
    public enum RecordingMicrophoneRetCode
    {
        SUCCESS = 0
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RecordingMicrophoneInfo
    {
        public int ErrorCode;
        public int Hint;
        public int PcmRecordedSampleCount;
        public int AacNonZeroSampleCount;
    }

    public delegate void MicrophoneRecordedDataDelegate(IntPtr encodedData, int length, uint level, int vad);

    [StructLayout(LayoutKind.Sequential)]
    public class MicrophoneRecordingCallback
    {
        public MicrophoneRecordedDataDelegate OnMicrophoneRecordedData;
    }
}
