/*
 * Section that also exposes a read-only speaking text string.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface ISpeakingSection : ISectionProto
    {
        string SpeakingText { get; }
    }
}
