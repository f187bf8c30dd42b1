/*
 * Bindable wrapper that pairs a replay mark with its display position and its duration in
 * milliseconds. Each setter assigns through the inherited `Set` helper, keyed by the property
 * expression.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.Model;

namespace Tutor.Student.MVVM.View
{
    public class ReplayMarkInfoWrapper : BaseModel
    {
        private ReplayMarkInfoVo _markInfo;
        private int _displayIndex;
        private long _durationMs;

        public ReplayMarkInfoVo MarkInfo
        {
            get => _markInfo;
            set => Set(() => MarkInfo, ref _markInfo, value);
        }

        public int DisplayIndex
        {
            get => _displayIndex;
            set => Set(() => DisplayIndex, ref _displayIndex, value);
        }

        public long DurationMs
        {
            get => _durationMs;
            set => Set(() => DurationMs, ref _durationMs, value);
        }
    }
}
