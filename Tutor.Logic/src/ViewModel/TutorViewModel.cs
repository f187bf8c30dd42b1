/*
 * Base view model that routes unit results to child view models and to the MvvmLight Messenger.
 * Each Notify method returns early once UnitManager is null or Broken. Otherwise the
 * DataTranslator, if set, handles the message first. The message is then offered to the sub view
 * models and to this view model, and last of all Notify sends it out. Cleanup disposes the unit
 * manager and cleans every sub view model, and after that later Notify calls do nothing.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;
using Tutor.Logic.UnitManager;

#endregion

namespace Tutor.Logic.ViewModel
{
    public class TutorViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts Hidden. The setter uses MvvmLight's Set, which raises PropertyChanged only when
        /// the value actually changes.
        /// </summary>
        private Visibility _layoutRootVisibility = Visibility.Hidden;

        public TutorViewModel()
        {
        }

        public BaseUnitManager UnitManager { get; set; }

        public Model.BaseModel DataModel { get; set; }

        public DataTranslator DataTranslator { get; set; }

        public Visibility LayoutRootVisibility
        {
            get { return _layoutRootVisibility; }
            set { Set(() => LayoutRootVisibility, ref _layoutRootVisibility, value); }
        }

        /// <summary>
        /// UnitManager is disposed and set to null first, so after this point any unit reply hits
        /// the null check in the Notify methods and is dropped.
        /// </summary>
        public override void Cleanup()
        {
            if (UnitManager != null)
            {
                SafeDisposer<BaseUnitManager>.DisposeMe(UnitManager);
                UnitManager = null;
            }

            if(SubViewModels != null)
            {
                foreach (var model in SubViewModels)
                {
                    model.Cleanup();
                }
                // Each sub view model runs its own Cleanup before the list is dropped.
                SubViewModels = null;
            }

            DataModel = null;
            DataTranslator = null;
            
            base.Cleanup();
        }
        
        public virtual void NavigatedTo(RoutedEventArgs e)
        {
        }

        public virtual void NavigatedFrom(RoutedEventArgs e)
        {
        }

        protected void NotifyError(BaseMessage message)
        {
            if (UnitManager == null || UnitManager.Broken)
            {
                return;
            }

            // Translation runs before dispatch, so whatever the translator writes is in place
            // before any handler sees the message.
            if(DataTranslator != null) DataTranslator.TranslateData(message);
            DispatchErrorMessage(message);
            // The message is sent even when a handler set Handled; Handled only stops the dispatch
            // chain inside this view model.
            Notify(message);
        }

        protected void NotifyComplete(BaseMessage message)
        {
            if (UnitManager == null || UnitManager.Broken)
            {
                return;
            }

            if (DataTranslator != null) DataTranslator.TranslateData(message);
            DispatchCompleteMessage(message);
            Notify(message);
        }

        protected void NotifyUpdate(BaseMessage message)
        {
            if (UnitManager == null || UnitManager.Broken)
            {
                return;
            }

            if (DataTranslator != null) DataTranslator.TranslateData(message);
            // A message that is not an UpdateMessage becomes null here and DispatchUpdateMessage
            // skips it, but it is still translated and sent through Notify.
            DispatchUpdateMessage(message as UpdateMessage);
            Notify(message);
        }

        protected void DispatchErrorMessage(BaseMessage message)
        {
            if (message == null)
            {
                return;
            }

            // Sub view models are asked in list order, and the first one that sets Handled stops
            // the walk. With three of them, if the second handles an error, the third and this
            // view model's OnErrorMessage are both skipped.
            if (SubViewModels != null)
            {
                foreach (var vm in SubViewModels)
                {
                    if (message.Handled)
                    {
                        return;
                    }
                    vm.OnErrorMessage(message);
                }
            }
            if (!message.Handled) OnErrorMessage(message);
        }

        protected virtual void OnErrorMessage(BaseMessage message)
        {
        }

        /// <summary>
        /// Same order and Handled rule as DispatchErrorMessage.
        /// </summary>
        protected void DispatchCompleteMessage(BaseMessage message)
        {
            if (message == null)
            {
                return;
            }

            if (SubViewModels != null)
            {
                foreach (var vm in SubViewModels)
                {
                    if (message.Handled)
                    {
                        return;
                    }
                    vm.OnCompleteMessage(message);
                }
            }
            if (!message.Handled) OnCompleteMessage(message);
        }

        protected virtual void OnCompleteMessage(BaseMessage message)
        {
        }

        protected void DispatchUpdateMessage(UpdateMessage message)
        {
            if (message == null)
            {
                return;
            }

            if (SubViewModels != null)
            {
                foreach (var vm in SubViewModels)
                {
                    if (message.Handled)
                    {
                        return;
                    }
                    vm.OnUpdateMessage(message);
                }
            }
            if (!message.Handled) OnUpdateMessage(message);
        }

        protected virtual void OnUpdateMessage(UpdateMessage message)
        {
        }

        protected void Notify(BaseMessage msg)
        {
            // The send is handed to UIHelper.RunInUIThread, with msg passed in as the delegate's
            // argument.
            UIHelper.RunInUIThread(new Action<BaseMessage>(message =>
            {
                // Messenger.Default.Send<T> takes T from the static type, and recipients register
                // per type. Casting by runtime type name therefore lets a recipient registered for
                // EpisodeMessage, for example, receive it. Types not listed go out as BaseMessage.
                switch (message.GetType().Name)
                {
                    case "AllCorrectKeynoteInfoMessage":
                        Messenger.Default.Send(message as AllCorrectKeynoteInfoMessage);
                        break;
                    case "LoginInfoMessage":
                        Messenger.Default.Send(message as LoginInfoMessage);
                        break;
                    case "EpisodeMessage":
                        Messenger.Default.Send(message as EpisodeMessage);
                        break;
                    case "NavigationMessage":
                        Messenger.Default.Send(message as NavigationMessage);
                        break;
                    case "ServerContentMessage":
                        Messenger.Default.Send(message as ServerContentMessage);
                        break;
                    case "UpdateMessage":
                        Messenger.Default.Send(message as UpdateMessage);
                        break;
                    case "HttpMessage":
                        Messenger.Default.Send(message as HttpMessage);
                        break;
                    case "TaskMessage":
                        Messenger.Default.Send(message as TaskMessage);
                        break;
                    case "UnitErrorMessage":
                        Messenger.Default.Send(message as UnitErrorMessage);
                        break;
                    case "EngineErrorMessage":
                        Messenger.Default.Send(message as EngineErrorMessage);
                        break;
                    case "DownloadMessage":
                        Messenger.Default.Send(message as DownloadMessage);
                        break;
                    case "EngineMessage":
                        Messenger.Default.Send(message as EngineMessage);
                        break;
                    case "SmsCodeMessage":
                        Messenger.Default.Send(message as SmsCodeMessage);
                        break;
                    default:
                        Messenger.Default.Send(message);
                        break;
                }
            }), msg);
        }

        #region Sub ViewModel

        /// <summary>
        /// Filled by derived view models; list order decides which one sees a message first.
        /// </summary>
        protected List<TutorSubViewModel> SubViewModels { get; set; }

        /// <summary>
        /// Matches the exact runtime type only, so a subclass of TSubViewModel is not returned;
        /// when nothing matches, the result is null.
        /// </summary>
        public TSubViewModel GetSubViewModel<TSubViewModel>() where TSubViewModel : TutorSubViewModel
        {
            return SubViewModels.FirstOrDefault(sub => sub.GetType() == typeof (TSubViewModel)) as TSubViewModel;
        }

        /// <summary>
        /// Returns this view model as the requested interface or class, or null when it is not one.
        /// </summary>
        public TProvider GetProvider<TProvider>() where TProvider : class
        {
            return this as TProvider;
        }

        #endregion
    }
}
