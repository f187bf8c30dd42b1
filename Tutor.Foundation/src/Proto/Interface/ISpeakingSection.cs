/*
 * A section that also carries a SpeakingText string.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface ISpeakingSection : ISectionProto
    {
        string SpeakingText { get; }
    }
}
