/*
 * Closes the generic ratio-rank view model over the large-room page model and adds no members of
 * its own.
 */
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class LargeTeamRankRatioSubViewModelBase : TeamRankRatioSubViewModelBase<LargeRoomPageModel>
    {
        public LargeTeamRankRatioSubViewModelBase(IDataModelProvider<LargeRoomPageModel> provider) : base(provider)
        {
        }
    }
}
