/*
 * Backs the settings panel, which holds a feedback form with up to four images, a device checker
 * and the update status. A picked image is uploaded at once, and only after the upload succeeds is
 * it shown with its server ImageId and a bitmap preview read from memory. Submitting sends the
 * text, the contact and those IDs. Failures and limits are reported through the injected toast
 * service, and a spinner surrounds each request. Update check results are copied into the
 * SettingsViewModel resolved from the service locator, which the control reads when the update
 * button opens the updating window.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using Tutor.UI.View;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Update;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.API;
using Tutor.Logic.API.Base;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Logic.Update;

namespace Tutor.Student.MVVM.Control
{
    public sealed class SettingsControlViewModel : ViewModelBase, IDisposable
    {
        #region Texts

        private const string TestText = "测试";
        private const string CancelTestText = "取消测试";
        private const string NeedFeedbackContent = "请填写要反馈的内容";
        /// <summary>
        /// Interpolating the int limits keeps these messages in step with the constants, but the
        /// result cannot be const, so these are readonly fields.
        /// </summary>
        private readonly string _maxContentLengthExceeded = $"每条反馈不可超过{MaxContentLength}个字符~";
        private readonly string _maxUploadImageInFeedback = $"每条反馈最多可以添加{MaxUploadImage}张图片";
        private const string UploadImageFailed = "图片上传失败，请重新上传";
        private const string SubmitSuccess = "提交成功";
        private const string SubmitFailed = "提交失败，请重新提交";
        /// <summary>
        /// Uses the dialog filter format "description|patterns", here a single entry that accepts
        /// jpg, bmp and png.
        /// </summary>
        private const string ImageFileFilter = "图片文件|*.jpg;*.bmp;*.png";

        #endregion

        //Constants
        private const int MaxUploadImage = 4;

        /// <summary>
        /// Compared against string.Length, so 500 characters passes and 501 is rejected.
        /// </summary>
        private const int MaxContentLength = 500;

        private SettingsViewModel _settings;

        public SettingsViewModel Settings
        {
            get => _settings;
            set => Set(() => Settings, ref _settings, value);
        }

        public DeviceCheckerViewModel DeviceChecker { get; set; }

        public UpdateCheckAgent UpdateCheckAgent { get; set; }
        
        /// <summary>
        /// -1 means no tab is selected until the control writes the tab control's index back.
        /// </summary>
        private int _selectedTabIndex = -1;
        private string _feedbackContent = string.Empty;
        private string _feedbackContact = string.Empty;
        private bool _enableUpdateButton = true;

        private ILoadingService _loadingService;
        private IToastService _toastService;

        public SettingsControlViewModel(ILoadingService loadingService, IToastService toastService)
        {
            this._loadingService = loadingService;
            this._toastService = toastService;
            Settings = CommonServiceLocator.ServiceLocator.Current.GetInstance<SettingsViewModel>();
            DeviceChecker = new DeviceCheckerViewModel();
            // Only the completion callback is wired here; the control starts the agent when the
            // About tab is selected.
            UpdateCheckAgent =
                new UpdateCheckAgent { UpdateCheckFinishHandler = OnUpdateCheckFinished };
        }

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set => Set(() => SelectedTabIndex, ref _selectedTabIndex, value);
        }

        public string FeedbackContent
        {
            get => _feedbackContent;
            set => Set(() => FeedbackContent, ref _feedbackContent, value);
        }

        public string FeedbackContact
        {
            get => _feedbackContact;
            set => Set(() => FeedbackContact, ref _feedbackContact, value);
        }

        public bool EnableUpdateButton
        {
            get => _enableUpdateButton;
            set => Set(() => EnableUpdateButton, ref _enableUpdateButton, value);
        }

        private ObservableCollection<UploadImageModel> _uploadImageInfo = new ObservableCollection<UploadImageModel>();
        public ObservableCollection<UploadImageModel> UploadImageInfo => _uploadImageInfo;

        private RelayCommand<string> _removeImageCommand;
        /// <summary>
        /// Each command is created on first access and the same instance is returned afterwards.
        /// </summary>
        public RelayCommand<string> RemoveImageCommand => _removeImageCommand ?? (_removeImageCommand = new RelayCommand<string>(RemoveImage));

        private RelayCommand _uploadImageCommand;
        public RelayCommand UploadImageCommand => _uploadImageCommand ?? (_uploadImageCommand = new RelayCommand(UploadImage));

        private RelayCommand _submitFeedbackCommand;
        public RelayCommand SubmitFeedbackCommand => _submitFeedbackCommand ?? (_submitFeedbackCommand = new RelayCommand(SubmitFeedback));

        /// <summary>
        /// Removes the first entry whose ImageId matches the id passed in as the command parameter.
        /// </summary>
        private void RemoveImage(string imageId)
        {
            var removedImage = UploadImageInfo.FirstOrDefault(x => x.ImageId == imageId);
            UploadImageInfo.Remove(removedImage);
            removedImage.Image = null; //图片不再引用去释放之前持有的图片
        }

        private void UploadImage()
        {
            // With four images already attached, the file dialog is never opened and only the
            // limit toast appears.
            if (UploadImageInfo.Count < MaxUploadImage)
            {
                var dlg = new OpenFileDialog { Filter = ImageFileFilter };

                if (dlg.ShowDialog() == true)
                {
                    var filePath = dlg.FileName;

                    // Posts the chosen file under form key "image", with a MIME type derived from
                    // the file path.
                    UserShareImageUploadApi request = new UserShareImageUploadApi()
                    {
                        FileName = filePath,
                        FormKey = "image",
                        MimeType = MimeType.GetMIMEType(filePath),
                        CompleteHandler = (result) =>
                        {
                            // The bound ObservableCollection is changed here, so the work runs on
                            // the UI thread.
                            UIHelper.RunInUIThread(() =>
                            {
                                _loadingService.HideLoading();

                                //对于图片的最终上传结果，应当以上传成功后的事件为准
                                //因为在操作上传图片的过程中用户也可能会删除一些图片
                                if (UploadImageInfo.Count < MaxUploadImage)
                                {
                                    // The preview is decoded from the local file, not downloaded.
                                    // If LoadImage returns null, the entry is still added with its
                                    // server ImageId.
                                    UploadImageInfo.Add(new UploadImageModel()
                                    {
                                        Image = LoadImage(filePath),
                                        ImageId = result.ShareInfo.ImageId
                                    });
                                }
                                else
                                {
                                    _toastService.ShowToast(_maxUploadImageInFeedback);
                                }
                            });
                        },
                        ErrorHandler = (ApiErrorMessage error) =>
                        {
                            // On failure nothing is added to the collection, so the image is not
                            // sent with feedback.
                            _loadingService.HideLoading();
                            _toastService.ShowToast(UploadImageFailed);
                        }
                    };

                    // The spinner appears before posting, and both the completion and error paths
                    // hide it.
                    _loadingService.ShowLoading();
                    request.StartPost();
                }
            }
            else
            {
                _toastService.ShowToast(_maxUploadImageInFeedback);
            }
        }

        /// <summary>
        /// Blank or whitespace text is checked before length, so "   " shows the fill-in prompt and
        /// 600 characters show the length message. The contact field is not validated.
        /// </summary>
        private void SubmitFeedback()
        {
            if (string.IsNullOrWhiteSpace(FeedbackContent))
            {
                _toastService.ShowToast(NeedFeedbackContent);
                return;
            }

            if (FeedbackContent.Length > MaxContentLength)
            {
                _toastService.ShowToast(_maxContentLengthExceeded);
                return;
            }

            // Takes the IDs as they stand at submit time; removing an image afterwards does not
            // change this request.
            var imageIds = UploadImageInfo.Select(x => x.ImageId).ToList();
            var request = new UserFeedbackApi(FeedbackContent, FeedbackContact, imageIds)
            {
                CompleteHandler = (result) =>
                {
                    _loadingService.HideLoading();
                    _toastService.ShowToast(SubmitSuccess);
                    // Fields are cleared only on success; after a failure the text stays so it can
                    // be submitted again.
                    FeedbackContent = string.Empty;
                    FeedbackContact = string.Empty;

                    UIHelper.RunInUIThread(() =>
                    {
                        UploadImageInfo.Clear(); //图片不要清除image的引用去释放资源，因为图片的source已经有加载过了
                    });
                },
                ErrorHandler = (ApiErrorMessage error) =>
                {
                    _loadingService.HideLoading();
                    _toastService.ShowToast(SubmitFailed);
                }
            };

            _loadingService.ShowLoading();
            request.StartPost();
        }

        /// <summary>
        /// Any exception, such as a missing file or undecodable data, becomes a null result instead
        /// of propagating into the upload callback.
        /// </summary>
        private BitmapImage LoadImage(string filePath)
        {
            try
            {
                //需要加载到内存，从文件路径加载会出现独占文件的情况，无法删除和复制
                byte[] bitmapBytes = File.ReadAllBytes(filePath);

                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.StreamSource = new MemoryStream(bitmapBytes);
                bitmap.EndInit();
                return bitmap;
            }
            catch
            {
                //如果图片本身有问题也可能会加载失败
                return null;
            }
        }

        /// <summary>
        /// AskUpdate sets UpdateAvailable and the red point to true with ForceUpdate false.
        /// ForceUpdate sets all three to true. Any other state sets all three to false, yet the Url
        /// and Version are still copied in every case.
        /// </summary>
        private void OnUpdateCheckFinished(UpdateCheckInfoItem item)
        {
            var updateAvailable = item.UpdateState == UpdateState.AskUpdate ||
                                  item.UpdateState == UpdateState.ForceUpdate;
            Settings.UpdateAvailable = updateAvailable;
            Settings.NeedDisplayRedPoint = updateAvailable;
            Settings.DownloadUrl = item.Url;
            // The same URL is also stored in UpdateInfoHelper, alongside the copy in Settings.
            UpdateInfoHelper.DownloadUrl = item.Url;
            Settings.UpdateVersion = item.Version;
            Settings.ForceUpdate = item.UpdateState == UpdateState.ForceUpdate;
        }

        /// <summary>
        /// Turns off speaker and microphone after the device checker's own cleanup. The control
        /// queues this through EngineLoop on unload.
        /// </summary>
        public override void Cleanup()
        {
            DeviceChecker.Cleanup();
            DeviceChecker.EnableSpeaker = false;
            DeviceChecker.EnableMicphone = false;
            UpdateCheckAgent?.Cleanup();
        }

        #region IDisposable

        public void Dispose()
        {
        }

        #endregion
    }

    /// <summary>
    /// Version, NeedDisplayRedPoint and UpdateAvailable raise change notifications for bindings.
    /// UpdateVersion, DownloadUrl and ForceUpdate are plain properties that the control reads when
    /// the update button is clicked.
    /// </summary>
    public class SettingsViewModel : ViewModelBase
    {
        private string _version;
        private bool _needDisplayRedPoint;
        private bool _updateAvailable;

        public string Version
        {
            get => _version;
            set => Set(() => Version, ref _version, value);
        }

        public bool NeedDisplayRedPoint
        {
            get => _needDisplayRedPoint;
            set => Set(() => NeedDisplayRedPoint, ref _needDisplayRedPoint, value);
        }

        public bool UpdateAvailable
        {
            get => _updateAvailable;
            set => Set(() => UpdateAvailable, ref _updateAvailable, value);
        }

        public string UpdateVersion { get; set; }

        public string DownloadUrl { get; set; }

        public bool ForceUpdate { get; set; }
    }

    /// <summary>
    /// Pairs the preview bitmap with the server ImageId that RemoveImage matches on and
    /// SubmitFeedback sends; both properties notify bindings.
    /// </summary>
    public class UploadImageModel : Tutor.Logic.Model.BaseModel
    {
        private BitmapImage _image;

        public BitmapImage Image
        {
            get => _image;
            set => Set(() => Image, ref _image, value);
        }

        private string _imageId;

        public string ImageId
        {
            get => _imageId;
            set => Set(() => ImageId, ref _imageId, value);
        }
    }
}
