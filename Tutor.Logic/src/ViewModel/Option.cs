/*
 * Holds one answer option of a question for binding: its text, description, status, question type
 * and whether the user checked it. Each setter goes through Set, which raises a change notice only
 * when the value actually changes, so rebinding an equal value triggers no update.
 */
using GalaSoft.MvvmLight;
using Tutor.Foundation.Json;

namespace Tutor.Logic.ViewModel
{
    public class Option: ViewModelBase
    {
        private string _optionContent;
        public string OptionContent
        {
            get { return _optionContent; }
            set { Set(() => OptionContent, ref _optionContent, value); }
        }

        private string _optionDescription;
        public string OptionDescription
        {
            get { return _optionDescription; }
            set { Set(() => OptionDescription, ref _optionDescription, value); }
        }

        private OptionStatus _status;
        public OptionStatus Status
        {
            get { return _status; }
            set { Set(() => Status, ref _status, value); }
        }

        private QuestionType _optionType;
        public QuestionType OptionType
        {
            get { return _optionType; }
            set { Set(() => OptionType, ref _optionType, value); }
        }

        private bool _checkedOption;
        public bool CheckedOption
        {
            get { return _checkedOption; }
            set { Set(() => CheckedOption, ref _checkedOption, value); }
        }
    }
}
