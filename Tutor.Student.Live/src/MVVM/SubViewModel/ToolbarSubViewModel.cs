/*
 * Keeps the toolbar's bindable pen state and commands for the student canvas. Each pen command
 * first calls the parent view model's canvas provider and then records the pen in CurrentPenType.
 * Set raises change notification, so bound toolbar views follow the selection. The commands are
 * built lazily and cached in their backing fields.
 */
using Tutor.Logic.ViewModel;
using Tutor.Foundation.Stroke;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class ToolbarSubViewModel : TutorSubViewModel
    {
        #region Constructor

        public ToolbarSubViewModel(TutorViewModel vm) : base(vm)
        {
        }

        #endregion

        private GalaSoft.MvvmLight.Command.RelayCommand _setRedPenCommand;
        /// <summary>
        /// 戳场吵交戳彻车扯陈础减铺
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetRedPenCommand
        {
            get
            {
                // The command is created on first read and kept in the field, so repeated binding
                // reads get the same instance.
                return _setRedPenCommand ?? (_setRedPenCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    // The canvas pen is changed first. The state is then mirrored so the toolbar
                    // binding shows the selected pen.
                    ParentViewModel.GetProvider<MVVM.Interface.ICanvasProvider>().SetRedPen();
                    CurrentPenType = PenType.Red;
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _setBluePenCommand;
        /// <summary>
        /// 臼扯戳场吵交戳彻车扯陈础减铺
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SetBluePenCommand
        {
            get
            {
                return _setBluePenCommand ?? (_setBluePenCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    // As with the red pen, the canvas call runs first. If GetProvider or
                    // SetBluePen throws, CurrentPenType is not updated and the toolbar keeps
                    // showing the previous pen.
                    ParentViewModel.GetProvider<MVVM.Interface.ICanvasProvider>().SetBluePen();
                    CurrentPenType = PenType.Blue;
                }));
            }
        }

        /// <summary>
        /// Blue is the initial pen, so the toolbar starts with blue selected.
        /// </summary>
        private PenType _penType = PenType.Blue;
        public PenType CurrentPenType
        {
            get
            {
                return _penType;
            }
            set
            {
                // MvvmLight's Set stores the value and raises PropertyChanged only when it differs
                // from the current one. Choosing the pen that is already active sends no
                // notification.
                Set(() => CurrentPenType, ref _penType, value);
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _cleanScreenCommand;
        /// <summary>
        /// 臼扯戳场吵交戳彻车扯陈础减铺
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand CleanScreenCommand
        {
            get
            {
                return _cleanScreenCommand ?? (_cleanScreenCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                }));
            }
        }

        /// <summary>
        /// Starts true, so inserting a blank page is allowed until something sets this to false.
        /// </summary>
        private bool _canInsertBlankPage = true;
        public bool CanInsertBlankPage
        {
            get
            {
                return _canInsertBlankPage;
            }
            set
            {
                Set(() => CanInsertBlankPage, ref _canInsertBlankPage, value);
            }
        }
        /// <summary>
        /// Bound string for the toolbar. It starts empty rather than null.
        /// </summary>
        private string _strokeCatalog = string.Empty;
        public string StrokeCatalog
        {
            get
            {
                return _strokeCatalog;
            }
            set
            {
                Set(() => StrokeCatalog, ref _strokeCatalog, value);
            }
        }
    }
}
