/*
 * None and NotAvailable both equal 0, so they compare equal; Over is 1.
 */
namespace Tutor.Foundation.Update
{
    public enum UpdateStateEx
    {
        None = 0,
        NotAvailable = 0,
        Over,
        Forced,
        Optional,
        UserCancel,
        Exception
    }
}
