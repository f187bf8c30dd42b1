/*
 * Child view model tied to a parent TutorViewModel, which hands it update, complete and error
 * messages through three virtual hooks that do nothing by default.
 */
#region

using GalaSoft.MvvmLight;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;

#endregion

namespace Tutor.Logic.ViewModel
{
    public class TutorSubViewModel : ViewModelBase
    {
        public TutorSubViewModel(TutorViewModel vm)
        {
            ParentViewModel = vm;
        }

        public TutorViewModel ParentViewModel { get; set; }

        /// <summary>
        /// Setting message.Handled in any hook stops the parent from passing the message further.
        /// </summary>
        public virtual void OnUpdateMessage(UpdateMessage message)
        {
        }

        public virtual void OnCompleteMessage(BaseMessage message)
        {
        }

        public virtual void OnErrorMessage(BaseMessage message)
        {
        }
    }
}
