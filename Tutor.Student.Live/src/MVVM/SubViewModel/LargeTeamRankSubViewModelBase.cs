/*
 * Closes the generic team-rank view model over the large-room page model, giving large-class
 * leaderboards one shared base type.
 */
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;

namespace Tutor.Student.MVVM.SubViewModel
{
    /// <summary>
    /// 大班排行榜的基类
    /// </summary>
    public class LargeTeamRankSubViewModelBase : TeamRankSubViewModelBase<LargeRoomPageModel>
    {
        public LargeTeamRankSubViewModelBase(IDataModelProvider<LargeRoomPageModel> provider) : base(provider)
        {
        }
    }
}
