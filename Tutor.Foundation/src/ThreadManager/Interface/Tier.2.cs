/*
 * Three tiers numbered 1 to 3; no member is zero.
 */
namespace Tutor.Foundation.ThreadManager.Interface
{
    public enum Tier
    {
        First = 1,
        Second = 2,
        Third = 3
    }
}
