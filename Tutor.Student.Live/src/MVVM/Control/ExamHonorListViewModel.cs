/*
 * Holds the honour list for one exam and lesson and fetches it through a HonorListApi created in
 * the constructor. RequestHonorList attaches the completion and error callbacks and then starts
 * the request. A result replaces the title and rank items on the UI thread, while an error is
 * forwarded to the hosting control through the messenger.
 */
using System;
using System.Collections.ObjectModel;
using Tutor.Student.API;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// 光荣榜列表Model
    /// </summary>
    public sealed class ExamHonorListViewModel : TutorViewModelBase, IDisposable
    {
        private readonly int _jamId;
        private readonly int _lessonId;

        /// <summary>
        /// 光荣榜Api
        /// </summary>
        private HonorListApi _honorListApi;

        private HonorRankListGroupVo _honorList;
        public ObservableCollection<HonorRankListItemVo> HonorListItems { get; private set; } = new ObservableCollection<HonorRankListItemVo>();

        private string _honorListTitle;

        public ExamHonorListViewModel(int jamId, int lessonId)
        {
            _jamId = jamId;
            _lessonId = lessonId;

            _honorListApi = new HonorListApi(_jamId, _lessonId);
            AddToCleanupList(_honorListApi);
        }

        public string HonorListTitle
        {
            get { return _honorListTitle; }
            set { Set(() => HonorListTitle, ref _honorListTitle, value); }
        }

        public void RequestHonorList()
        {
            // Assignment rather than adding means repeated retries leave a single pair of
            // callbacks on the API.
            _honorListApi.CompleteHandler = OnHonorListRequestComplete;
            _honorListApi.ErrorHandler = OnHonorListRequestError;
            _honorListApi.StartRequest();
        }

        public void OnHonorListRequestComplete(HonorRankListGroupVo list)
        {
            _honorList = list;

            UIHelper.RunInUIThread(() => {
                HonorListTitle = _honorList.Title;
                // Cleared first so a retry replaces the list instead of appending to it; RankItems
                // must not be null, or the foreach throws.
                HonorListItems.Clear();
                foreach (var item in _honorList.RankItems) {
                    HonorListItems.Add(item);
                }
            });
        }

        public void OnHonorListRequestError(ApiErrorMessage message)
        {
            // The target type limits delivery to recipients of type ExamHonorListControl, which
            // answer with the retry prompt.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<HttpMessage, ExamHonorListControl>(message);
        }

        public void Dispose()
        {
            _honorListApi.Dispose();
            _honorListApi = null;
        }
    }
}
