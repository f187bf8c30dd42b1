/*
 * Shows a student card and fills in its details from a server request whenever the data context
 * becomes a StudentInfoCardDataModel. The request is built from the model's user and team ids plus
 * the current episode id from the episode service. Its completion runs on the UI thread and copies
 * the returned fields into the card model. A button opens the model's AmazeUrl in the default
 * browser.
 */
using System.Windows;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Service;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Logic.API;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// StudentInfoCardControl.xaml 的交互逻辑
    /// </summary>
    public partial class StudentInfoCardControl
    {
        private readonly IEpisodeService _episodeService;

        public StudentInfoCardControl()
        {
            // Resolved once from the container. Each data-context change reads EpisodeDetail.Id
            // from it, so the service is expected to hold episode details before a card receives
            // data.
            _episodeService = SimpleIoc.Default.GetInstance<IEpisodeService>();
            InitializeComponent();
        }

        private void GoToStudentInfoPage_Click(object sender, RoutedEventArgs e)
        {
            var studentCardVm = DataContext as StudentInfoCardDataModel;
            if (studentCardVm == null)
            {
                return;
            }
            LauncherUtil.LaunchUrlWithDefaultBrowser(studentCardVm.AmazeUrl);
        }

        private void StudentInfoCardControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var studentCardVm = DataContext as StudentInfoCardDataModel;
            if (studentCardVm == null)
            {
                return;
            }
            // A new request is started on every qualifying context change; earlier requests are
            // not cancelled.
            var mentorCardApi = new MentorStudentCardApi(studentCardVm.UserId, _episodeService.EpisodeDetail.Id, studentCardVm.TeamId);
            mentorCardApi.CompleteHandler = result =>
            {
                UIHelper.RunInUIThread(() =>
                {
                    // The current DataContext is read again rather than the captured model,
                    // because the context may change while the request is in flight.
                    var vm = DataContext as StudentInfoCardDataModel;
                    if (vm == null)
                    {
                        return;
                    }
                    // The id check drops replies for another student. For example, if the card
                    // switches from student A to B before A's reply arrives, A's details never
                    // overwrite B's card.
                    if (vm.UserId == result.StudentId)
                    {
                        vm.Nickname = result.Nickname;
                        vm.RealName = result.RealName;
                        vm.AvatarId = result.AvatarId;
                        vm.AccountPhoneNumber = result.Account;
                        vm.ContactPhoneNumber = result.ParentPhoneNumber;
                        vm.Note = result.Description;
                        vm.SystematicSemesterCount = result.SystematicSemesterCount;
                        vm.NextSeasonRenewed = result.NextSeasonRenewed;
                    }
                });
            };
            mentorCardApi.StartRequest();
        }
    }
}
