/*
 * The quiz page's model: follows the question the embedded page shows (its slide state arrives on
 * the messenger) for the previous/next buttons.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Student.QuizInteractive.Parameters;

namespace Tutor.Student.MVVM.ViewModel
{
    public class QuizPageViewModel : ViewModelBase
    {
        public QuizPageViewModel()
        {
            Messenger.Default.Register<UpdateSlideStateParam>(this, slideState => CurrentQuizIndex = slideState.Index);
        }

        public int CurrentQuizIndex { get; set; }

        public override void Cleanup()
        {
            base.Cleanup();
            Messenger.Default.Unregister(this);
        }
    }
}
