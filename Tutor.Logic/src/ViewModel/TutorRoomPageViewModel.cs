/*
 * Root view model for one room. It owns a list of sub view models and forwards Reset, Cleanup and
 * incoming messages to them. Each Notify method first hands the message synchronously to this
 * object and to each sub view model that implements the matching handler interface, then publishes
 * it through NotifyHelper on the UI thread. Once Cleanup has run, Broken is set and every Notify
 * method drops its message.
 */
using System.Collections.Generic;
using Tutor.Logic.Login;

namespace Tutor.Logic.ViewModel
{
    /// <summary>
    /// view model base class for root view model in one room
    /// </summary>
    public class TutorRoomPageViewModel : TutorViewModelBase
    {
        /// <summary>
        /// add more sub view model in derived class
        /// these sub view models do not have their DataContext registerd in views
        /// </summary>
        protected List<GaldaVanViewModelBase> SubViewModels { get; set; }
        /// <summary>
        /// Only the sub view models are reset; this class keeps no state of its own to reset.
        /// </summary>
        public override void Reset()
        {
            if (SubViewModels != null)
            {
                foreach (var vm in SubViewModels)
                {
                    vm.Reset();
                }
            }
        }

        /// <summary>
        /// Sub view models are cleaned before the base Cleanup. The list is then dropped, so later
        /// Reset and dispatch calls find null and do nothing.
        /// </summary>
        public override void Cleanup()
        {
            if (SubViewModels != null)
            {
                foreach (var vm in SubViewModels)
                {
                    vm.Cleanup();
                }
                SubViewModels = null;
            }
            base.Cleanup();
        }

        /// <summary>
        /// Error messages and media player engine messages skip handler dispatch and go only to
        /// NotifyHelper.
        /// </summary>
        protected void NotifyError(Message.BaseMessage message)
        {
            if (Broken) return; // someone break us, stop notifying! stop sending!
            Notify(message);
        }

        protected void NotifyProtoMessage(Message.ProtoMessage message)
        {
            if (Broken) return; // someone break us, stop notifying! stop sending!
            DispatchProtoMessage(message);
            Notify(message);
        }

        protected void NotifyEngineMessage(Message.EngineMessage message)
        {
            if (Broken) return; // someone break us, stop notifying! stop sending!
            DispatchEngineMessage(message);
            Notify(message);
        }

        protected void NotifyReplayPlayerMessage(Message.ReplayPlayerMessage message)
        {
            if (Broken) return; // someone break us, stop notifying! stop sending!
            DispatchReplayPlayerMessage(message);
            Notify(message);
        }

        protected void NotifyMediaPlayerEngineMessage(Message.MediaPlayerEngineMessage message)
        {
            if (Broken) return; // someone break us, stop notifying! stop sending!
            Notify(message);
        }

        /// <summary>
        /// This object is asked first, then the sub view models in list order. Dispatch runs on the
        /// caller's thread, unlike Notify.
        /// </summary>
        private void DispatchProtoMessage(Message.ProtoMessage message)
        {
            (this as IProtoMessageHandler)?.OnProtoMessage(message);
            if (this.SubViewModels != null)
            {
                foreach (var viewmodel in SubViewModels)
                {
                    (viewmodel as IProtoMessageHandler)?.OnProtoMessage(message);
                }
            }
        }

        private void DispatchEngineMessage(Message.EngineMessage message)
        {
            (this as IEngineMessageHandler)?.OnEngineMessage(message);
            if (this.SubViewModels != null)
            {
                foreach (var viewmodel in SubViewModels)
                {
                    (viewmodel as IEngineMessageHandler)?.OnEngineMessage(message);
                }
            }
        }

        private void DispatchReplayPlayerMessage(Message.ReplayPlayerMessage message)
        {
            (this as IReplayPlayerMessageHandler)?.OnReplayMessage(message);
            if (this.SubViewModels != null)
            {
                foreach (var viewmodel in SubViewModels)
                {
                    (viewmodel as IReplayPlayerMessageHandler)?.OnReplayMessage(message);
                }
            }
        }

        /// <summary>
        /// When called from another thread the action is posted to the UI thread, so NotifyHelper
        /// may run after the Notify method has returned.
        /// </summary>
        private void Notify(Message.BaseMessage msg)
        {
            UIHelper.RunInUIThread(() =>
            {
                Message.NotifyHelper.NotifySpecificType(msg);
            });
        }
    }

    /// <summary>
    /// Same as the base class but also exposes a data model, which is read once from the provider
    /// or passed in directly at construction.
    /// </summary>
    public class TutorRoomPageViewModel<T> : TutorRoomPageViewModel, IDataModelProvider<T>
    {
        public T DataModel { get; }
        public TutorRoomPageViewModel(IDataModelProvider<T> provider)
        {
            this.DataModel = provider.DataModel;
        }

        public TutorRoomPageViewModel(T dataModel)
        {
            this.DataModel = dataModel;
        }
    }
}
