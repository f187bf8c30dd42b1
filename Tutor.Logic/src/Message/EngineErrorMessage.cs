/*
 * Error message pairing a CombineErrorCode with an integer sub-code. Both are set through the
 * constructor, though the setters stay public.
 */
namespace Tutor.Logic.Message
{
    public class EngineErrorMessage : BaseMessage
    {
        public CombineErrorCode ErrorCode { get; set; }

        public int SubCode { get; set; }

        public EngineErrorMessage(CombineErrorCode errorcode, int subcode)
        {
            ErrorCode = errorcode;
            SubCode = subcode;
        }
    }
}
