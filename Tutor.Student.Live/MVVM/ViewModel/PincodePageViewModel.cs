/*
 * Holds the pincode page's bindable state and validates the pincode before any request is made.
 * CheckPincodeCommand trims spaces and requires exactly ten digits. On failure it sends a
 * PincodeFailed UnitErrorMessage through the default Messenger, which the page turns into a toast.
 * On success it disables the page root and hands the pincode to the unit manager. The unit
 * manager's completion and error callbacks are forwarded to the base class's NotifyComplete and
 * NotifyError.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Logic.Message;
using Tutor.Logic.Unit;
using Tutor.Logic.UnitManager;
using Tutor.Logic.ViewModel;
using Tutor.Student.Logic.UnitManager;

namespace Tutor.Student.MVVM.ViewModel
{
    internal class PincodePageViewModel : TutorViewModel
    {
        private RelayCommand<string> _checkPincodeCommand;

        private string _pincode;
        private bool _isRootEnabled;
        private bool _needDisplayRedPoint;

        /// <summary>
        /// pincode 正则表达式
        /// </summary>
        private readonly string PincodeRegex = "^\\d{10}$";
        /// <summary>
        /// This must agree with the ten in PincodeRegex. The cheap length check runs first and the
        /// regex runs second.
        /// </summary>
        private readonly int PincodeLenght = 10;

        public PincodePageViewModel()
        {
            _pincode = string.Empty;
            _isRootEnabled = true;

            // The unit manager reports back through these two handlers, which only forward to the
            // base class.
            UnitManager = new PincodePageUnitManager()
            {
                CompleteHandler = OnComplete,
                ErrorHandler = OnError,
            };

            DataTranslator = new PincodeDataTranslator(null);
        }

        public RelayCommand<string> CheckPincodeCommand
        {
            get
            {
                // The command is created on first access and then reused for the life of the view
                // model.
                return _checkPincodeCommand ?? (_checkPincodeCommand = new RelayCommand<string>(
                    pincode =>
                    {
                        // Only spaces are trimmed. Tabs or other whitespace stay in the pincode
                        // and then fail validation.
                        pincode = pincode.Trim(' ');
                        if (!IsRightPincode(pincode))
                        {
                            return;
                        }                        
                        // The root stays disabled until the page re-enables it, either in
                        // OnUnitError or on its next load.
                        IsRootEnabled = false;
                        
                        UnitManager.Enter(pincode);
                    }
                    ));
            }
        }

        public string Pincode
        {
            get
            {
                return _pincode;
            }
            set
            {
                // MvvmLight's Set raises PropertyChanged only when the value actually changes.
                Set(() => this.Pincode, ref _pincode, value);

            }
        }

        public bool IsRootEnabled
        {
            get
            {
                return _isRootEnabled;
            }
            set
            {
                Set(() => this.IsRootEnabled, ref _isRootEnabled, value);
            }
        }

        public bool NeedDisplayRedPoint
        {
            get
            {
                return _needDisplayRedPoint;
            }
            set
            {
                Set(() => NeedDisplayRedPoint, ref _needDisplayRedPoint, value);
            }
        }

        private bool IsRightPincode(string pincode)
        {
            // For example, "12345" fails here on length, "12345abcde" passes this check but fails
            // the regex, and "0123456789" passes both.
            if (string.IsNullOrEmpty(pincode) || pincode.Length != PincodeLenght)
            {
                Messenger.Default.Send(new UnitErrorMessage()
                {
                    ErrorCode = TutorErrorCode.PincodeFailed
                });
                return false;
            } 

            System.Text.RegularExpressions.Regex pincodeRegex = new System.Text.RegularExpressions.Regex(
                        PincodeRegex,
                        System.Text.RegularExpressions.RegexOptions.CultureInvariant | System.Text.RegularExpressions.RegexOptions.Compiled
                        );
            // Both failure paths send the same error code, so the page shows the same "pincode
            // error" toast for either.
            if (pincodeRegex.IsMatch(pincode) == false)
            {
                Messenger.Default.Send(new UnitErrorMessage()
                {
                    ErrorCode = TutorErrorCode.PincodeFailed
                });
                return false;
            }

            return true;
        }

        private void OnError(BaseMessage msg)
        {
            NotifyError(msg);
        }

        private void OnComplete(BaseMessage msg)
        {
            NotifyComplete(msg);
        }
    }

}
