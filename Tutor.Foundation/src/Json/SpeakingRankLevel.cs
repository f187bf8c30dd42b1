/*
 * Rank level of a speaking score, sent by the server as an integer.
 */
namespace Tutor.Foundation.Json
{
    public enum SpeakingRankLevel
    {
    }
}
