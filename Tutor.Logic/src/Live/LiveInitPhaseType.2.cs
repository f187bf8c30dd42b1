/*
 * Selects whether loading steps belong to live room or replay entry.
 */
namespace Tutor.Logic.Live
{
    public enum LiveInitPhaseType
    {
        Live = 0,
        LiveReplay = 1,
    }
}
