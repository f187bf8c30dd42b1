/*
 * The app box of a room page: when the teacher opens an interactive web app on a courseware page
 * (AppBoxStateProto available), the app the keynote names for that page is shown over the
 * courseware from its unpacked folder; when it is closed, or the app is not there yet, the area
 * is emptied. DownloadWebApp (the retry button) fetches the keynote's apps again and shows the
 * last state once the app has been unpacked.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.Pdf;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.SubViewModel.ChatSubViewModel;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.Mixin
{
    public class AppBoxMixin
    {
        // The entry page of an unpacked app.
        private const string EntryPage = "index.html";

        // The download work item gives up after 60 seconds.
        private static readonly TimeSpan DownloadWait = TimeSpan.FromSeconds(60);

        private readonly WebAppAgent _webAppAgent;
        private AppBoxStateProto _state;
        private int _shownAppId = -1;

        public AppBoxMixin(WebAppAgent webAppAgent)
        {
            _webAppAgent = webAppAgent;
        }

        public PdfContentSubViewModel PdfContent { get; set; }
        public CanvasSubViewModel Canvas { get; set; }
        public StatusSubViewModel LessonStatus { get; set; }
        public ChatSubViewModelBase Chat { get; set; }
        public AppBoxControl AppBoxContainer { get; set; }
        public SmallRoomPageModel SmallDataModel { get; set; }
        public LargeRoomPageModel LargeDataModel { get; set; }
        public ILoadingService LoadingService { get; set; }
        public IToastService ToastService { get; set; }
        public ILoadH5Service LoadH5Service { get; set; }
        public IMessageBoxService MessageBoxService { get; set; }
        public IUpdateMentorToolsQuestionStateService UpdateMentorToolsQuestionStateService { get; set; }
        public bool IsReplay { get; set; }

        /// <summary>
        /// isInit: the state comes with the room info on entering (or after a reconnect), so an app
        /// already on screen is loaded again.
        /// </summary>
        public void OnAppBoxState(AppBoxStateProto proto, bool isInit = false)
        {
            UIHelper.RunInUIThread(() =>
            {
                _state = proto;
                if (isInit)
                {
                    _shownAppId = -1;
                }

                var app = CurrentApp();
                if (app == null)
                {
                    DestroyAppBox();
                }
                else if (IsUnpacked(app))
                {
                    ShowAppBox(app);
                }
                else
                {
                    DestroyAppBox();
                    ToastService?.ShowToast("互动课件加载中，请稍候");
                    DownloadWebApp();
                }
                UpdateMentorToolsQuestionStateService?.UpdateMentorToolsQuestionState();
            });
        }

        public void DownloadWebApp()
        {
            var keynote = PdfContent?.KeynoteInfo;
            _webAppAgent?.DownloadAppsWithKeynoteInfo(keynote);
            var state = _state;
            Task.Run(() =>
            {
                var app = AppOf(state);
                var waited = TimeSpan.Zero;
                while (app != null && !IsUnpacked(app) && waited < DownloadWait)
                {
                    Thread.Sleep(1000);
                    waited += TimeSpan.FromSeconds(1);
                }
                UIHelper.RunInUIThread(() =>
                {
                    if (_state != state || app == null)
                    {
                        return;
                    }
                    if (IsUnpacked(app))
                    {
                        ShowAppBox(app);
                    }
                    else
                    {
                        ToastService?.ShowToast("互动课件加载失败，请点击重试");
                        AppBoxContainer?.ShowRetryButton();
                    }
                });
            });
        }

        private IAppBoxInfo CurrentApp()
        {
            return AppOf(_state);
        }

        /// <summary>
        /// The app of the first page the state names (or of the page on screen).
        /// </summary>
        private IAppBoxInfo AppOf(AppBoxStateProto state)
        {
            var keynote = PdfContent?.KeynoteInfo;
            if (state == null || !state.Available || keynote == null)
            {
                return null;
            }
            var pageId = state.PageId?.Count > 0 ? state.PageId.First() : PdfContent.CurrentPageId;
            var app = keynote.GetSectionByPageId(pageId) as IAppBoxInfo;
            return string.IsNullOrWhiteSpace(app?.AppUrl) ? null : app;
        }

        private static bool IsUnpacked(IAppBoxInfo app)
        {
            return File.Exists(WebAppUtils.GetUnzipCompleteMarkFileName(WebAppUtils.GetAppZipPath(app)));
        }

        private void ShowAppBox(IAppBoxInfo app)
        {
            if (AppBoxContainer == null || _shownAppId == app.AppId && AppBoxContainer.Children.Count > 0)
            {
                return;
            }
            DestroyAppBox();
            var entry = Path.Combine(WebAppUtils.GetUnzipFolder(WebAppUtils.GetAppZipPath(app)), EntryPage);
            var webView = new WebViewControl();
            webView.Load(new Uri(entry).AbsoluteUri);
            AppBoxContainer.Children.Add(webView);
            _shownAppId = app.AppId;
        }

        private void DestroyAppBox()
        {
            if (AppBoxContainer == null)
            {
                return;
            }
            foreach (var webView in AppBoxContainer.Children.OfType<WebViewControl>())
            {
                webView.Dispose();
            }
            AppBoxContainer.Children.Clear();
            _shownAppId = -1;
        }
    }
}
