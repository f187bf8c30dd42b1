/*
 * Progress of a lesson replay: holds the replay player, the elapsed and total time (ms) and the
 * npts where the teacher turned the page, which the page-to-point buttons and the prefetch use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.Replay;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class ReplayProgressSubViewModel : TutorViewModelBase, IReplayProgressAware
    {
        private ReplayPlayer _player;
        public ReplayPlayer Player
        {
            get => _player;
            set => Set(() => Player, ref _player, value);
        }

        /// <summary>
        /// 当前进度 xx%
        /// </summary>
        public double CurrentProgress => DurationTime > 0 ? (double)ElapsedTime / DurationTime : 0;

        private long _durationTime;
        public long DurationTime
        {
            get => _durationTime;
            set => Set(() => DurationTime, ref _durationTime, value);
        }

        private long _elapsedTime;
        public long ElapsedTime
        {
            get => _elapsedTime;
            set
            {
                _elapsedTime = Math.Min(Math.Max(0, value), DurationTime);
                RaisePropertyChanged("ElapsedTime");
            }
        }

        private bool _pageToPointSupported;
        public bool PageToPointSupported
        {
            get => _pageToPointSupported;
            set => Set(() => PageToPointSupported, ref _pageToPointSupported, value);
        }

        public List<long> PageToInfo { get; set; }

        /// <summary>
        /// The first page turn after npt; with none left, npt itself.
        /// </summary>
        public long GetNextPageNpt(long npt)
        {
            return PageToInfo?.Where(p => p > npt).DefaultIfEmpty(npt).Min() ?? npt;
        }

        public void UpdateElapsedTime()
        {
            ElapsedTime = Player?.CurrentElapsedTime() ?? ElapsedTime;
        }

        public void DestroyPlayer()
        {
            Player?.DestroyPlayer();
            Player = null;
        }
    }
}
