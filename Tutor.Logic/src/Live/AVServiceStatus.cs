/*
 * Payload of an AVServiceStatusChanged engine message: which user, which stream kind, and its
 * status.
 */
using TutorEngineAdapter.sylafen;

namespace Tutor.Logic.Live
{
    public class AVServiceStatus
    {
        public int UserId { get; set; }

        public AudioVideoType AVType { get; set; }

        public ServiceStatus Status { get; set; }
    }
}
