/*
 * The ballot card of a large room: asks the page to show the ballot animation when a ballot
 * starts and to hide it when the ballot ends.
 */
using System;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Service;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.SubViewModel
{
    /// <summary>
    /// Turns large-room ballot commands into requests for the page's ballot animation.
    /// LargeStartBallot raises ShowOrHideBallotAnimation with Show true, LargeEndBallot raises it
    /// with Show false, and every other command is ignored. No ballot state is kept, so two starts
    /// in a row raise two show events.
    /// </summary>
    public class ToggleBallotCardAnimationEventArgs : EventArgs
    {
        public bool Show { get; set; }
    }

    public class LargeBallotSubViewModel : TutorViewModelBase, IProtoMessageHandler
    {
        private readonly IEpisodeService _episodeService;
        private readonly IToastService _toastService;
        private readonly IUserRoleService _userRoleService;

        public LargeBallotSubViewModel(IEpisodeService episodeService, IToastService toastService, IUserRoleService userRoleService)
        {
            _episodeService = episodeService;
            _toastService = toastService;
            _userRoleService = userRoleService;
        }

        /// <summary>
        /// Handlers run synchronously on whichever thread delivered the proto message to
        /// OnProtoMessage.
        /// </summary>
        public event EventHandler<ToggleBallotCardAnimationEventArgs> ShowOrHideBallotAnimation;

        public void OnProtoMessage(ProtoMessage message)
        {
            switch (message.CommandType)
            {
                case CommandType.LargeStartBallot:
                    ShowOrHideBallotAnimation?.Invoke(this, new ToggleBallotCardAnimationEventArgs { Show = true });
                    break;
                case CommandType.LargeEndBallot:
                    ShowOrHideBallotAnimation?.Invoke(this, new ToggleBallotCardAnimationEventArgs { Show = false });
                    break;
            }
        }
    }
}
