/*
 * Small live page that adds nothing to its base; its constructors only forward the services and
 * page.
 */
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.ViewModel
{
    public sealed class ZhongSmallLivePageViewModel : SmallLivePageViewModelBase
    {
        [PreferredConstructor]
        public ZhongSmallLivePageViewModel(IEpisodeService episodeService, 
            IUserRoleService userRoleService, IUserInfoService userInfoService, ISmallLivePage page) 
            : base(episodeService, userRoleService, userInfoService, page)
        {
        }

        [System.Obsolete("Design only", true)]
        public ZhongSmallLivePageViewModel() 
        {
        }
    }
}
