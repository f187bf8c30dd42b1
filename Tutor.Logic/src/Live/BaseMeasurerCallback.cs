/*
 * Declares the success and failure handlers that a network measurement reports to.
 */
using Tutor.EngineWrapper;

namespace Tutor.Logic.Live
{
    public abstract class BaseMeasurerCallback
    {
        public abstract void OnSuccess(MeasurerResultWpf result);

        public abstract void OnFailed(string errorMessage);
    }
}
