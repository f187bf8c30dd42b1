/*
 * Read-only access to a StudentEpisodePage.
 */
namespace Tutor.Foundation.Service
{
    using Tutor.Foundation.Json;

    public interface IStudentEpisodePageService
    {
        StudentEpisodePage StudentEpisodePage { get; }
    }
}
