/*
 * Whether the room's window is minimized (the app is "backstage"), from the main window's
 * BackstageMessage, for the room's episode.
 */
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Service;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class BackstageSubViewModel : TutorViewModelBase
    {
        private readonly IEpisodeService _episodeService;

        public BackstageSubViewModel(IEpisodeService episodeService)
        {
            _episodeService = episodeService;
            Messenger.Default.Register<BackstageMessage>(this, message => OnBackstage = message.OnBackstage);
        }

        private bool _onBackstage;

        public bool OnBackstage
        {
            get { return _onBackstage; }
            set { Set(() => OnBackstage, ref _onBackstage, value); }
        }

        public override void Cleanup()
        {
            Messenger.Default.Unregister<BackstageMessage>(this);
            base.Cleanup();
        }
    }
}
