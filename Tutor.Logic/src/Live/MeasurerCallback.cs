/*
 * Supplies the measurement handlers and copies them into the engine's MeasurerCallback struct.
 * LiveClientFactory builds that struct once and passes it to every measurement start.
 */
using Tutor.EngineWrapper;

namespace Tutor.Logic.Live
{
    public class MeasurerCallback : BaseMeasurerCallback
    {
        public override void OnSuccess(MeasurerResultWpf result)
        {
        }

        public override void OnFailed(string errorMessage)
        {
        }

        public EngineWrapper.MeasurerCallback CpoyToEngineMeasurerCallback()
        {
            return new EngineWrapper.MeasurerCallback
            {
                OnSuccess = OnSuccess,
                OnFailed = OnFailed
            };
        }
    }
}
