/*
 * What a coin reward was given for: a good grade or handing in.
 */
namespace Tutor.Foundation.Json
{
    public enum RewardType
    {
        Grade = 1,
        Submit = 2,
    }
}
