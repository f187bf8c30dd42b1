/*
 * Message box priorities from None at -1 to Dominate at 4; Normal is the default in
 * ShowMessageBox.
 */
namespace Tutor.Foundation.Service
{
    public enum TutorMessageBoxPriority
    {
        None = -1,
        Low = 0,
        Normal = 1,
        High = 2,
        Highest = 3,
        Dominate = 4
    }
}
