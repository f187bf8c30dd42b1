/*
 * Lets a student mark moments in a live lesson or a replay, attach a snapshot of the PDF area to
 * each mark, and list or delete those marks. A click captures PdfContainer as a resized JPEG. It
 * takes the live path when no replay progress source was supplied, and otherwise the replay path
 * using that source's elapsed time. Both paths reject marks closer than the gap, post the mark,
 * show a short toast, and then upload the snapshot through a token request, a PUT to storage and a
 * call that attaches the image id. MarkInfoList is replaced rather than edited in place. Setting
 * MarkInfo downloads that mark's image, and a download is dropped if the selection has moved on.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.API;
using Tutor.Logic.API.Base;
using Tutor.Logic.Frog;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class ReplayMarkSubViewModel : TutorViewModelBase
    {
        /// <summary>
        /// 5 * 1000 = 5000. In live mode this gap is compared against wall-clock milliseconds, and
        /// in replay mode against Npt values.
        /// </summary>
        private const long MinMarkTimespanGap = 5 * 1000;

        /// <summary>
        /// Must be set before ReplayMarkCommand runs, because the click handler renders it without
        /// a null check.
        /// </summary>
        public Grid PdfContainer { get; set; }
        private readonly IEpisodeService _episodeService;
        private readonly IToastService _toastService;
        private readonly IClassStatusAware _classStatusAware;
        private readonly IReplayProgressAware _replayProgressAware;

        /// <summary>
        /// Holds the wall-clock time of the last live mark or the Npt of the last replay mark, and
        /// 0 means none. It is reset to 0 when a request fails or when the mark with this Npt is
        /// deleted.
        /// </summary>
        private long _lastLiveMarkTimestamp = 0;

        private ObservableCollection<ReplayMarkInfoVo> _markInfoList;
        public ObservableCollection<ReplayMarkInfoVo> MarkInfoList { get { return _markInfoList; } set { Set(() => MarkInfoList, ref _markInfoList, value); } }
        private bool _showMarkInfo;
        public bool ShowMarkInfo { get { return _showMarkInfo; } set { Set(() => ShowMarkInfo, ref _showMarkInfo, value); } }
        private bool _showMarkFailureToast;
        public bool ShowMarkFailureToast { get { return _showMarkFailureToast; } set { Set(() => ShowMarkFailureToast, ref _showMarkFailureToast, value); } }
        private bool _showMarkSuccessToast;
        public bool ShowMarkSuccessToast { get { return _showMarkSuccessToast; } set { Set(() => ShowMarkSuccessToast, ref _showMarkSuccessToast, value); } }
        private string _markFailureToastText;
        public string MarkFailureToastText { get { return _markFailureToastText; } set { Set(() => MarkFailureToastText, ref _markFailureToastText, value); } }
        private ReplayMarkInfoVo _markInfo;

        // NOTE: 这里增加了图片的下载处理
        public ReplayMarkInfoVo MarkInfo
        {
            get
            {
                return _markInfo;
            }
            set
            {
                // 没有缓存，新下一个图片
                if (!string.Equals(_markInfo?.ImageId, value?.ImageId))
                {
                    // This runs before Set, so the old bitmap is cleared at once whenever the
                    // image id changes. Two null ids compare equal, so selecting between marks
                    // without images starts no download. A null value after a mark with an image
                    // reaches DownloadImage, which leaves KeynoteImage null.
                    KeynoteImage = null;
                    DownloadImage(value?.ImageId);
                }

                Set(() => MarkInfo, ref _markInfo, value);
            }
        }

        private BitmapSource _keynoteImage;
        /// <summary>当前题目的图片</summary>
        public BitmapSource KeynoteImage { get { return _keynoteImage; } set { Set(() => KeynoteImage, ref _keynoteImage, value); } }

        /// <summary>
        /// A null replayProgressAware selects live mode for every click. toastService is used only
        /// to report a failed delete.
        /// </summary>
        public ReplayMarkSubViewModel(IEpisodeService episodeService,
            IClassStatusAware classStatusAware, IReplayProgressAware replayProgressAware = null, IToastService toastService = null)
        {
            _episodeService = episodeService;
            _classStatusAware = classStatusAware;
            _replayProgressAware = replayProgressAware;
            _toastService = toastService;
            MarkInfoList = new ObservableCollection<ReplayMarkInfoVo>();
        }

        private RelayCommand _replayMarkCommand;
        public RelayCommand ReplayMarkCommand
        {
            get
            {
                // The command is created on first access and reused afterwards.
                return _replayMarkCommand ?? (_replayMarkCommand = new RelayCommand(ReplayMark_OnClick));
            }
        }

        private void ReplayMark_OnClick()
        {
            // 对pdf的截图进行缩小，节省用户流量
            var tmpImageStream = new System.IO.MemoryStream();
            // The snapshot is shrunk to 800x600 JPEG in memory. UpdateReplayMarkImage closes the
            // stream once its upload attempt ends.
            PdfContainer.SaveResizedJpegBitmapToStream(800, 600, tmpImageStream);

            if (_replayProgressAware == null)
            {
                // 直播场景的请求
                LiveAddMark(tmpImageStream);
            }
            else
            {
                //时移场景的请求
                ReplayAddMark(tmpImageStream, _replayProgressAware.ElapsedTime);
            }
        }

        public void LiveAddMark(Stream stream)
        {
            // Live marks are refused until the class has started.
            if (!_classStatusAware.ClassStarted)
            {
                AddReplayMarkNotifyError(ReplayMarkError.ClassNotStarted);
                return;
            }

            // Example: last mark at 100000 ms and now 103000 ms gives 3000 < 5000, so the mark is
            // throttled. Math.Abs also throttles if the clock reads earlier than the stored time.
            if (_lastLiveMarkTimestamp > 0 && Math.Abs(TimeManager.NowMillisecond - _lastLiveMarkTimestamp) < MinMarkTimespanGap)
            {
                FrogHelper.AddFrogItem(LiveFrogHelper.CurrentFrogEnv().Event("frequentMark"), _episodeService.EpisodeDetail.Id);

                // 两次直播打点小于设定的阈值，直接打点失败
                AddReplayMarkNotifyError(ReplayMarkError.Throttled);
                return;
            }

            // The time is stored before the request, so a second click while the first post is in
            // flight is also throttled. The error handler clears it so a failed mark does not
            // block the next one.
            _lastLiveMarkTimestamp = TimeManager.NowMillisecond;
            var api = new LiveAddMarkApi(_episodeService.EpisodeDetail.Id)
            {
                CompleteHandler = (result) =>
                {
                    FrogHelper.AddFrogItem(LiveFrogHelper.CurrentFrogEnv().Click("mark"), _episodeService.EpisodeDetail.Id);
                    // NOTE:在完成请求的同时，弹出添加标签成功的提示
                    AddReplayMarkNotifyOk();

                    // NOTE:在添加了直播标签之后，进行图片的上传工作
                    UpdateReplayMarkImage(result, stream);
                },
                ErrorHandler = (error) =>
                {
                    _lastLiveMarkTimestamp = 0;
                    NotifyFailure();
                }
            };
            AddToCleanupList(api);
            api.StartPost();
        }

        public void ReplayAddMark(Stream stream, long npt)
        {
            // This is a quick check against the previous replay mark. GetMarkInsertIndex then
            // checks every existing mark.
            if (_lastLiveMarkTimestamp > 0 && Math.Abs(npt - _lastLiveMarkTimestamp) < MinMarkTimespanGap)
            {
                FrogHelper.AddFrogItem(LiveFrogHelper.CurrentFrogEnv().Event("frequentMark"), _episodeService.EpisodeDetail.Id);

                AddReplayMarkNotifyError(ReplayMarkError.Throttled);
                return;
            }

            // A negative index means the new Npt lies within the gap of a neighbour in the list,
            // so the mark is reported as throttled without any request.
            int insertIndex = GetMarkInsertIndex(new ReplayMarkInfoVo() { Npt = npt });
            if (insertIndex < 0)
            {
                FrogHelper.AddFrogItem(LiveFrogHelper.CurrentFrogEnv().Event("frequentMark"), _episodeService.EpisodeDetail.Id);

                AddReplayMarkNotifyError(ReplayMarkError.Throttled);
                return;
            }

            _lastLiveMarkTimestamp = npt;
            var api = new ReplayAddMarkApi(_episodeService.EpisodeDetail.Id, npt)
            {
                CompleteHandler = (result) =>
                {
                    FrogHelper.AddFrogItem(LiveFrogHelper.CurrentFrogEnv().Click("mark"), _episodeService.EpisodeDetail.Id);
                    // The index computed before the post is used, so the list stays ordered by
                    // Npt.
                    AddMarkToList(result, insertIndex);
                    AddReplayMarkNotifyOk();

                    // 时移中，先刷新列表，然后根据返回的 id 更新对应的图片
                    UpdateReplayMarkImage(result, stream);
                },
                ErrorHandler = (error) =>
                {
                    _lastLiveMarkTimestamp = 0;
                    NotifyFailure();
                }
            };
            AddToCleanupList(api);
            api.StartPost();
        }

        public void DeleteMark()
        {
            // The mark is captured now so a selection change before the response does not change
            // which mark is removed. MarkInfo must not be null here.
            ReplayMarkInfoVo mark = MarkInfo;
            DeleteReplayMarkApi api = new DeleteReplayMarkApi(_episodeService.EpisodeDetail.Id, mark.Npt)
            {
                CompleteHandler = (result) =>
                {
                    // On success the mark is removed locally, so no list reload is needed.
                    DeleteMarkInList(mark);
                },
                ErrorHandler = msg =>
                {
                    _toastService?.ShowToast("删除失败，请稍后重试", true);
                }
            };

            AddToCleanupList(api);
            api.StartRequest();
        }

        public void GetAllMarks()
        {
            GetAllReplayMarksApi api = new GetAllReplayMarksApi(_episodeService.EpisodeDetail.Id);
            // The whole list is replaced with the server's marks. No error handler is set, so a
            // failed load leaves the current list unchanged.
            api.CompleteHandler = OnGetAllMarksComplete;

            AddToCleanupList(api);
            api.StartRequest();
        }

        private void OnGetAllMarksComplete(List<ReplayMarkInfoVo> list)
        {
            MarkInfoList = new ObservableCollection<ReplayMarkInfoVo>(list);
        }

        private void NotifyFailure()
        {
            AddReplayMarkNotifyError(ReplayMarkError.Failed);
        }


        /// <summary>
        /// 添加replay mark成功之后调用，对新添加的标签进行图片的处理
        /// </summary>
        private void UpdateReplayMarkImage(ReplayMarkInfoVo replayMarkInfo, Stream imageStream)
        {
            // Runs three steps in sequence: fetch an upload token, PUT the image to the returned
            // URL, then tell the server the image id for this mark's Npt. A failure at any step is
            // only logged.
            var api = new PublicImageUploadTokenApi()
            {
                CompleteHandler = (result) =>
                {
                    try
                    {
                        // 上传图片至oss
                        var uploadOssHttpRequest = new HttpHasBodyRequestor(System.Net.Http.HttpMethod.Put, new HttpRequestorConfiguration() { VerboseLogging = true });
                        // Writing the JPEG left the position at the end, so the stream is rewound
                        // before it is sent.
                        imageStream.Seek(0, System.IO.SeekOrigin.Begin);
                        // .Result blocks this handler until the PUT finishes.
                        // EnsureSuccessStatusCode throws on a non-success status, which the catch
                        // logs, and the image id is then never attached.
                        var httpresult = uploadOssHttpRequest.SendStreamAsync(result.Url, imageStream, contentType: result.ContentType).Result;
                        httpresult.EnsureSuccessStatusCode();

                        // 与服务器交互，添加图片返回的 ImageId
                        var addImageApi = new ReplayMarkAddImageApi(_episodeService.EpisodeDetail.Id, replayMarkInfo.Npt)
                        {
                            CompleteHandler = (result2) =>
                            {
                                if (MarkInfoList.Count > 0)
                                {
                                    // NOTE:添加图片id到对应的时间戳中
                                    var newMarkInfos = MarkInfoList.ToList();
                                    // The mark is looked up by Npt in a copy, its ImageId is set,
                                    // and the list is then replaced so bindings pick up the
                                    // change.
                                    var markInfo = newMarkInfos.Find(i => i.Npt == replayMarkInfo.Npt);
                                    if (markInfo != null)
                                    {
                                        markInfo.ImageId = result.ImageId;
                                        RefreshMarkList(newMarkInfos);
                                    }
                                }
                                Logger.CommonLogger.Info($"ReplayMarkAddImageApi add image OK: {result.ImageId}");
                            },
                            ErrorHandler = (error) =>
                            {
                                Logger.CommonLogger.Warn($"ReplayMarkAddImageApi failed to add image: {result.ImageId}");
                            }
                        };
                        AddToCleanupList(addImageApi);
                        addImageApi.StartPost(new ValueWrapper<string>(result.ImageId));
                    }
                    catch (Exception e)
                    {
                        Logger.CommonLogger.Warn(e, "Upload to oss failed");
                    }
                    finally
                    {
                        // The stream is closed whether the upload succeeded or failed. The attach
                        // call sends only the id and does not need the stream.
                        imageStream.Close();
                    }
                },
                ErrorHandler = (error) =>
                {
                    // NOTE:这里不管从oss获取token失败，只是记录日志
                    imageStream.Close();
                    Logger.CommonLogger.Warn("PublicImageUploadTokenApi failed to get upload token");
                }
            };
            AddToCleanupList(api);
            api.StartRequest();
        }

        #region private method
        /// <summary>
        /// Assumes MarkInfoList is sorted by ascending Npt and returns the first position where the
        /// new mark is more than the gap from both neighbours, or -1 if there is none. An empty
        /// list gives 0. Example with marks at 10000 and 30000: 20000 is 10000 after the first mark
        /// and 10000 before the next, giving 1. For 12000, only 2000 separates it from 10000, so
        /// every branch is throttled and the result is -1. A difference of exactly 5000 counts as
        /// too close.
        /// </summary>
        internal int GetMarkInsertIndex(ReplayMarkInfoVo mark)
        {
            var marks = MarkInfoList.ToList();

            if (marks.Count == 0)
            {
                return 0;
            }

            int insertIndex = -1;
            for (int i = 0; i < marks.Count; i++)
            {
                ReplayMarkInfoVo lastMark = marks[i];
                // The new mark lies more than the gap before marks[i]. It goes in front of
                // marks[i] if there is no previous mark or the previous one is more than the gap
                // behind it.
                if (lastMark.Npt - mark.Npt > MinMarkTimespanGap)
                {
                    if (i - 1 >= 0)
                    {
                        ReplayMarkInfoVo plastMark = marks[i - 1];

                        if (mark.Npt - plastMark.Npt <= MinMarkTimespanGap)
                        {
                            // throttled
                        }
                        else
                        {
                            insertIndex = i;
                            break;
                        }
                    }
                    else
                    {
                        insertIndex = i;
                        break;
                    }
                }

                // The new mark lies more than the gap after marks[i]. It goes right after marks[i]
                // if that is the last mark or the next one is more than the gap ahead.
                if (mark.Npt - lastMark.Npt > MinMarkTimespanGap)
                {
                    if (i + 1 < marks.Count)
                    {
                        ReplayMarkInfoVo nextMark = marks[i + 1];
                        if (nextMark.Npt - mark.Npt <= MinMarkTimespanGap)
                        {
                            // throttled
                        }
                        else
                        {
                            insertIndex = i + 1;
                            break;
                        }
                    }
                    else
                    {
                        insertIndex = i + 1;
                        break;
                    }
                }
            }

            return insertIndex;
        }

        internal void AddMarkToList(ReplayMarkInfoVo mark, int index)
        {
            var marks = MarkInfoList.ToList();
            // index must be between 0 and Count. The values from GetMarkInsertIndex that reach
            // here are in that range.
            marks.Insert(index, mark);

            RefreshMarkList(marks);
        }

        internal void DeleteMarkInList(ReplayMarkInfoVo mark)
        {
            // Deleting the mark that set the throttle time clears the throttle, so a new mark can
            // be added at once.
            if (mark.Npt == _lastLiveMarkTimestamp)
            {
                // 如果打点的时间戳被删除了，自己的最后时间戳逻辑也得重新计算
                _lastLiveMarkTimestamp = 0;
            }

            var marks = MarkInfoList.ToList();
            marks.Remove(mark);
            RefreshMarkList(marks);
        }

        internal void RefreshMarkList(List<ReplayMarkInfoVo> list)
        {
            // A new collection raises a single property change instead of one change per item.
            MarkInfoList = new ObservableCollection<ReplayMarkInfoVo>(list);
        }


        /// <summary>
        /// Holds the id most recently requested. Callbacks for any other id are ignored.
        /// </summary>
        private string _downloadingImageId;

        private void DownloadImage(string imageId)
        {
            _downloadingImageId = imageId;
            if (string.IsNullOrEmpty(imageId))
            {
                KeynoteImage = null;
                return;
            }

            // Asks for a cached 200x200 copy. The callback moves to the UI thread before it
            // touches the bitmap.
            ImageCacheManager.GetCachedImageUriAsync(
                Tutor.Logic.URL.UrlFactory.FormatPublicImageOssDownloadUrl(imageId),
                200,
                200,
                cachedUrl =>
                {
                    UIHelper.RunInUIThread(() =>
                    {
                        // A newer selection started another download, so this result is stale.
                        if (!string.Equals(_downloadingImageId, imageId))
                        {
                            return;
                        }
                        try
                        {
                            var bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.UriSource = new Uri(cachedUrl, UriKind.Absolute);
                            // OnLoad reads the whole file during EndInit, so the cached file is
                            // not held open afterwards.
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                            bitmap.EndInit();
                            KeynoteImage = bitmap;
                            // The scaling mode must be set before Freeze, because a frozen bitmap
                            // can no longer be modified. Freeze also makes the bitmap safe to use
                            // from other threads.
                            RenderOptions.SetBitmapScalingMode(bitmap, BitmapScalingMode.LowQuality);
                            bitmap.Freeze();
                        }
                        catch (Exception e) when (e is NotSupportedException || e is System.IO.IOException || e is InvalidOperationException)
                        {
                            Logger.CommonLogger.Warn(e);
                        }
                    });
                }, null, 10);
        }

        private void AddReplayMarkNotifyOk()
        {
            // The failure toast is hidden first so only one toast shows. The success toast hides
            // itself after 1.5 seconds.
            ShowMarkFailureToast = false;
            ShowMarkSuccessToast = true;
            UIHelper.RunInUIThreadDelay(TimeSpan.FromSeconds(1.5), () =>
            {
                ShowMarkSuccessToast = false;
            });
        }

        public void AddReplayMarkNotifyError(ReplayMarkError error)
        {
            ShowMarkSuccessToast = false;
            // The text comes from GetEnumDescription of the error value. The toast hides itself
            // after 1.5 seconds, like the success toast.
            MarkFailureToastText = error.GetEnumDescription();
            ShowMarkFailureToast = true;
            UIHelper.RunInUIThreadDelay(TimeSpan.FromSeconds(1.5), () =>
            {
                ShowMarkFailureToast = false;
            });
        }
        #endregion

        public override void Cleanup()
        {
            // Drops the reference to the view element before the base cleanup runs.
            PdfContainer = null;
            base.Cleanup();
        }
    }
}
