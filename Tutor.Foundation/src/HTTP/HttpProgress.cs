/*
 * Progress snapshot of an HTTP transfer: bytes so far, retries, stage, and totals that may be
 * null.
 */
namespace Tutor.Foundation.HTTP
{
    public struct HttpProgress
    {
        public ulong BytesReceived;

        public ulong BytesSent;

        public uint Retries;

        public HttpProgressStage Stage;

        public ulong? TotalBytesToReceive;

        public ulong? TotalBytesToSend;
    }
}
