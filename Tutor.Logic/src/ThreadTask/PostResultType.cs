/*
 * Two result kinds; String is 0 and so the default value.
 */
namespace Tutor.Logic.ThreadTask
{
    public enum PostResultType
    {
        String,
        Binary
    }
}
