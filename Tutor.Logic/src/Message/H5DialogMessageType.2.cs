/*
 * Two kinds of H5 dialog message: Path and Speaking.
 */
namespace Tutor.Logic.Message
{
    public enum H5DialogMessageType
    {
        Path = 0,
        Speaking = 1
    }
}
