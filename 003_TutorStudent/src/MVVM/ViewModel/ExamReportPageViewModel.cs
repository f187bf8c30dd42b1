/*
 * The exam (jam) report page's model: fetches the student's report of one jam, keeps the URL
 * prefix of the per-question analysis, then fetches the coin rewards; a failed report request is
 * sent to the page as an HttpMessage so it can offer a retry.
 */
using System;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Json;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.View;

namespace Tutor.Student.MVVM.ViewModel
{
    public class ExamReportPageViewModel : TutorViewModelBase
    {
        private JamReportVo _jamReport;
        private string _singleQuestionUrlPrefix;

        public ExamReportPageViewModel(int jamId, int lessonId)
        {
            JamId = jamId;
            LessonId = lessonId;
        }

        public int JamId { get; }

        public int LessonId { get; }

        public Action<RewardTipsVo> ShowRewardDialog { get; set; }

        public JamReportVo JamReport
        {
            get { return _jamReport; }
            set { Set(() => JamReport, ref _jamReport, value); }
        }

        public string SingleQuestionUrlPrefix
        {
            get { return _singleQuestionUrlPrefix; }
            set { Set(() => SingleQuestionUrlPrefix, ref _singleQuestionUrlPrefix, value); }
        }

        public void RequestJamReport()
        {
            var api = new JamReportApi(JamId, LessonId)
            {
                CompleteHandler = OnJamReportComplete,
                ErrorHandler = OnJamReportError
            };
            AddToCleanupList(api);
            api.StartRequest();
        }

        private void OnJamReportComplete(JamReportVo report)
        {
            JamReport = report;
            SingleQuestionUrlPrefix = report.SingleQuestionUrlPrefix;
            StartRequestReward();
        }

        private void OnJamReportError(ApiErrorMessage message)
        {
            Messenger.Default.Send<HttpMessage, ExamReportPage>(message);
        }

        private void StartRequestReward()
        {
            var api = new JamRewardApi(JamId)
            {
                CompleteHandler = rewards => ShowRewardDialog?.Invoke(rewards)
            };
            AddToCleanupList(api);
            api.StartRequest();
        }
    }
}
