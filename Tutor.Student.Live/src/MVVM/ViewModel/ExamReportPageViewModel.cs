/*
 * The exam (jam) report page's model: fetches the student's report of one jam, keeps its answers
 * (those of every chapter, in order) and the URL prefix of the per-question analysis, then fetches
 * the coin rewards; a failed report request is
 * sent to the page as an HttpMessage so it can offer a retry.
 */
using System;
using System.Linq;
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
        private JamAnswerReportVo[] _answers;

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

        public JamAnswerReportVo[] Answers
        {
            get { return _answers; }
            set { Set(() => Answers, ref _answers, value); }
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
            Answers = (report.Chapters ?? new JamChapterVo[0]).SelectMany(c => c.AnswerReports ?? new JamAnswerReportVo[0]).ToArray();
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
