/*
 * Holds the navigation state for the answer-analysis view: the current quiz index, whether Prev
 * and Next are enabled, and the go-back button's visibility and label. On construction it
 * registers with the MvvmLight default Messenger for UpdateSlideStateParam messages. Each message
 * sets the index and recomputes both enable flags. Cleanup must be called to unregister it from
 * the Messenger.
 */
namespace Tutor.Student.MVVM.Control
{
    using CefSharp;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Messaging;

    using Tutor.Student.QuizInteractive.Parameters;

    public class AnswerAnalysisWebViewModel : ViewModelBase
    {

        private bool _prevButtonEnable;
        private bool _nextButtonEnable;
        private bool _showGoBack;
        private string _goBackContent;

        public AnswerAnalysisWebViewModel()
        {
            Messenger.Default.Register<UpdateSlideStateParam>(this, this.OnUpdateSlide);
        }

        public override void Cleanup()
        {
            base.Cleanup();
            Messenger.Default.Unregister(this);
        }

        /// <summary>
        /// A plain auto-property with no change notification, so bindings to it are not refreshed
        /// when OnUpdateSlide writes it.
        /// </summary>
        public int CurrentQuizIndex { get; set; }

        public bool PrevButtonEnable
        {
            get
            {
                return this._prevButtonEnable;
            }

            set
            {
                this.Set(() => this.PrevButtonEnable, ref this._prevButtonEnable, value);
            }
        }

        public bool NextButtonEnable
        {
            get
            {
                return this._nextButtonEnable;
            }

            set
            {
                this.Set(() => this.NextButtonEnable, ref this._nextButtonEnable, value);
            }
        }

        public bool ShowGoBack
        {
            get
            {
                return this._showGoBack;
            }

            set
            {
                this.Set(() => this.ShowGoBack, ref this._showGoBack, value);
            }
        }

        public string GoBackContent
        {
            get
            {
                return this._goBackContent;
            }

            set
            {
                this.Set(() => this.GoBackContent, ref this._goBackContent, value);
            }
        }

        /// <summary>
        /// Prev is enabled past the first slide and Next before the last one. With Index 0 and
        /// Length 5, Prev is false and Next is true. With Index 4 and Length 5, Prev is true and
        /// Next is false. With Length 1 or 0, both are false.
        /// </summary>
        private void OnUpdateSlide(UpdateSlideStateParam slideState)
        {
            var index = slideState.Index;
            var len = slideState.Length;
            this.CurrentQuizIndex = index;
            this.PrevButtonEnable = index > 0;
            this.NextButtonEnable = index < len - 1;
        }
    }
}
