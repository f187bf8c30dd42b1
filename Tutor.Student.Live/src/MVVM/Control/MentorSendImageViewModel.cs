/*
 * Holds the state of a popup where a pasted image is previewed and sent to the mentor, and gives
 * the owning view bindable properties, delete and send commands, and two events. Sending first
 * requests an upload token. When the token arrives, the image is encoded on the UI thread and
 * uploaded by HTTP PUT to the token's URL on a background thread. Back on the UI thread, the
 * sent-image event is raised, the image is cached and the popup is closed. Every failure ends in
 * the same failed state with the image kept.
 */
namespace Tutor.Student.MVVM.Control
{
    using Foundation.Util;
    using Foundation.Util.Extension;
    using Foundation.Util.Logger;
    using GalaSoft.MvvmLight.Command;
    using Logic.API;
    using Logic.API.Base;
    using Logic.Message;
    using Logic.ViewModel;
    using System;
    using System.IO;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media.Imaging;

    public class MentorSendImageViewModel : TutorViewModelBase
    {
        private bool _openSendImage;
        private BitmapSource _image;
        private double _imageDesignWidth;
        private double _imageDesignHeight;
        private string _sendHintText;
        private bool _isSendingImage;
        private bool _isSendImageFailed;
        private RelayCommand _deleteImageCommand;
        private RelayCommand _sendMessageCommand;

        public bool OpenSendImage
        {
            get => _openSendImage;
            set => Set(() => OpenSendImage, ref _openSendImage, value);
        }

        public BitmapSource Image
        {
            get => _image;
            set
            {
                Set(() => Image, ref _image, value);
                // The design sizes follow every change of Image, and clearing it to null sets both
                // to 0 through the ?? fallback.
                ImageDesignWidth = DpiUtils.GetDesignWidth(Image?.Width ?? 0);
                ImageDesignHeight = DpiUtils.GetDesignHeight(Image?.Height ?? 0);
            }
        }

        public double ImageDesignWidth
        {
            get => _imageDesignWidth;
            set => Set(() => ImageDesignWidth, ref _imageDesignWidth, value);
        }

        public double ImageDesignHeight
        {
            get => _imageDesignHeight;
            set => Set(() => ImageDesignHeight, ref _imageDesignHeight, value);
        }

        public string SendHintText
        {
            get => _sendHintText;
            set => Set(() => SendHintText, ref _sendHintText, value);
        }

        public bool IsSendingImage
        {
            get => _isSendingImage;
            set => Set(() => IsSendingImage, ref _isSendingImage, value);
        }

        public bool IsSendImageFailed
        {
            get => _isSendImageFailed;
            set => Set(() => IsSendImageFailed, ref _isSendImageFailed, value);
        }

        public RelayCommand DeleteImageCommand => _deleteImageCommand ?? (_deleteImageCommand = new RelayCommand(DeleteImage));

        public RelayCommand SendMessageCommand => _sendMessageCommand ?? (_sendMessageCommand = new RelayCommand(SendImageMessage));

        public delegate void SendImageMessageHandler(object sender, SendImageMessageEventArgs e);

        public event SendImageMessageHandler SendImageMessageAction;

        public delegate void CloseImagePopupHandler(object sender, EventArgs e);

        public event CloseImagePopupHandler CloseImagePopupAction;

        private void DeleteImage()
        {
            Image = null;
            SendHintText = StringResource.PasteImageHint;
        }

        private void SendImageMessage()
        {
            SendHintText = StringResource.IsSendingImage;
            UploadMessageImage();
        }

        private void UploadMessageImage()
        {
            // Both flags are set before the request so the view shows the sending state at once,
            // and any failure flag left from an earlier attempt is cleared.
            IsSendingImage = true;
            IsSendImageFailed = false;
            SendHintText = StringResource.IsSendingImage;

            var uploadTokenApi = new PublicImageUploadTokenApi
            {
                CompleteHandler = result =>
                {
                    // Links the encoding done on the UI thread to the upload continuation below:
                    // its result is the encoded stream, and its exception marks a failed encoding.
                    var tcs = new TaskCompletionSource<MemoryStream>();
                    // Image is read here on the UI thread because it is the object the view binds
                    // to.
                    UIHelper.RunInUIThread(() =>
                    {
                        try
                        {
                            var stream = new MemoryStream();
                            ImageUtility.SaveStreamFromBitmapSource(Image, stream);
                            tcs.SetResult(stream);
                        }
                        catch (Exception e)
                        {
                            CommonLogger.Warn(e, "Upload to oss failed");
                            HandleSendImageFailed();
                            tcs.TrySetException(e);
                        }
                    });

                    // OnlyOnRanToCompletion makes this run only after encoding succeeded, so
                    // streamTask.Result cannot throw here, and encoding failures have already been
                    // reported in the catch above.
                    tcs.Task.ContinueWith(streamTask =>
                    {
                        var imageStream = streamTask.Result;
                        try
                        {
                            var client = new Foundation.HTTP.HttpHasBodyRequestor(HttpMethod.Put, new Foundation.HTTP.HttpRequestorConfiguration { VerboseLogging = true });
                            // Blocks this background thread until the PUT finishes; a non-success
                            // status throws and reaches the same catch as a network error.
                            client.SendStreamAsync(result.Url, imageStream, null, null, null, result.ContentType).Result.EnsureSuccessStatusCode();
                            // Success handling changes bound properties, so it is sent back to the
                            // UI thread.
                            UIHelper.RunInUIThread(() => HandleSendImageMessage(result.ImageId, result.Url));
                        }
                        catch (Exception ex)
                        {
                            UIHelper.RunInUIThread(() =>
                            {
                                CommonLogger.Warn(ex, "Upload to oss failed");
                                HandleSendImageFailed();
                            });
                        }
                        finally
                        {
                            // The encoded stream is closed whether the upload succeeded or not.
                            imageStream.Close();
                        }
                    }, TaskContinuationOptions.OnlyOnRanToCompletion);

                    tcs.Task.IgnoreExceptions();
                },
                ErrorHandler = error =>
                {
                    UIHelper.RunInUIThread(() =>
                    {
                        CommonLogger.Warn("PublicImageUploadTokenApi failed to get upload token");
                        HandleSendImageFailed();
                    });
                }
            };

            AddToCleanupList(uploadTokenApi);
            uploadTokenApi.StartRequest();
        }

        private void HandleSendImageMessage(string imageId, string url)
        {
            // The args are built first, while ImageDesignWidth and ImageDesignHeight still hold
            // the sent image's size; clearing Image below resets both to 0.
            var args = new SendImageMessageEventArgs(imageId, new Size(ImageDesignWidth, ImageDesignHeight));
            SendImageMessageAction?.Invoke(this, args);
            // Caches the image under its upload URL, with the design size cut to whole numbers
            // (120.6 becomes 120), so this must run before Image is cleared.
            ImageCacheManager.TrySaveImageCache(Image, url, (int)ImageDesignWidth, (int)ImageDesignHeight);

            IsSendingImage = false;
            SendHintText = StringResource.PasteImageHint;
            Image = null;
            CloseImagePopupAction?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Image is left in place, so running SendMessageCommand again retries the whole send,
        /// including a new token request.
        /// </summary>
        private void HandleSendImageFailed()
        {
            IsSendingImage = false;
            IsSendImageFailed = true;
            SendHintText = StringResource.SendImageFailed;
        }

        /// <summary>
        /// While a send is in flight the hint is not touched, so the sending text stays; otherwise
        /// it asks for a paste when there is no image, or for a preview when there is one.
        /// </summary>
        public override void Reset()
        {
            if (!IsSendingImage)
            {
                SendHintText = Image == null ? StringResource.PasteImageHint : StringResource.ViewImageHint;
            }
        }

        public override void Cleanup()
        {
            // Detaches the popup-closing handler and drops the image before the base cleanup runs.
            CloseImagePopupAction = null;
            Image = null;
            base.Cleanup();
        }

        #region resource
        /// <summary>
        /// Texts shown through SendHintText for the empty, preview, sending and failed states.
        /// </summary>
        internal class StringResource
        {
            internal const string PasteImageHint = "Ctrl+V 粘贴图片";
            internal const string ViewImageHint = "请预览效果";
            internal const string IsSendingImage = "正在发送…";
            internal const string SendImageFailed = "发送失败，请重试";
        }
        #endregion
    }
}
