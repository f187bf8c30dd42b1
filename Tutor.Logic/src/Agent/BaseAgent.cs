/*
 * Adds a start entry point to the cleanupable container; each subclass defines what starting does.
 */
namespace Tutor.Logic.Agent
{

    public abstract class BaseAgent : BaseCleanupableContainer
    {
        public abstract void StartAgent();
    }
}
