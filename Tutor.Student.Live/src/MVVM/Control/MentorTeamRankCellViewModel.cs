/*
 * Groups a list of mentor rank rows with a list of short names for one team cell; both lists are
 * replaced whole through the inherited Set, so edits made inside an existing list pass through no
 * setter.
 */
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.Control
{
    public class MentorTeamRankCellViewModel:TutorViewModelBase
    {
        private List<MentorRankCellViewModel> _mentorRankCell;
        public List<MentorRankCellViewModel> MentorRankCell
        {
            get { return _mentorRankCell; }
            set { Set(()=> MentorRankCell, ref _mentorRankCell, value); }
        }

        private List<string> _shortName;

        public List<string> ShortName
        {
            get { return _shortName; }
            set { Set(()=> ShortName, ref _shortName, value); }
        }
    }
}
