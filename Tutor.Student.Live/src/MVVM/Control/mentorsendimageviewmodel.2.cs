/*
 * Holds one image to be sent and the hint text shown beside it. SendMessageCommand first asks
 * PublicImageUploadTokenApi for an upload token, then, on the UI thread, encodes Image into a
 * memory stream and PUTs it to the returned URL. On success it raises SendImageMessageAction with
 * the image id and design size, caches the image, clears the image and raises
 * CloseImagePopupAction; a failed token request or upload instead sets IsSendImageFailed and the
 * failure hint. Reset picks the hint from the current state, and Cleanup drops the close handler
 * and the image.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Windows;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Command;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;


namespace Tutor.Student.MVVM.Control
{
    public class MentorSendImageViewModel : TutorViewModelBase
    {
        public delegate void CloseImagePopupHandler(object sender, EventArgs e);

        public delegate void SendImageMessageHandler(object sender, SendImageMessageEventArgs e);

        private bool _openSendImage;
        private BitmapSource _image;
        private double _imageDesignWidth;
        private double _imageDesignHeight;
        private string _sendHintText;
        private bool _isSendingImage;
        private bool _isSendImageFailed;

        public event SendImageMessageHandler SendImageMessageAction;
        public event CloseImagePopupHandler CloseImagePopupAction;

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

                // Setting Image recomputes the design size from the bitmap's Width and Height; a
                // null image passes 0 to DpiUtils.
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

        private RelayCommand _deleteImageCommand;

        /// <summary>
        /// Both commands are created on first read, and every later read returns that same
        /// instance.
        /// </summary>
        public RelayCommand DeleteImageCommand => _deleteImageCommand ?? (_deleteImageCommand = new RelayCommand(DeleteImage));

        private RelayCommand _sendMessageCommand;

        public RelayCommand SendMessageCommand => _sendMessageCommand ?? (_sendMessageCommand = new RelayCommand(SendImageMessage));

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
            // Clearing the failure flag here lets a retry remove the previous failure state.
            IsSendingImage = true;
            IsSendImageFailed = false;
            SendHintText = StringResource.IsSendingImage;
            // The stream is closed in exactly one of two places: the upload's finally block or the
            // token error handler.
            var stream = new MemoryStream();

            var request = new PublicImageUploadTokenApi()
            {
                CompleteHandler = (ImageOssAuthorizationVo result) =>
                {
                    // A VM may instance-wide dispose on UI thread event "Closed", background thread cmd and UI thread message may occur in parallel
                    UIHelper.RunInUIThread(async () =>
                    {
                        try
                        {
                            // EnsureSuccessStatusCode throws on a non-success status, so a
                            // rejected PUT also ends in the failure path below.
                            ImageUtility.SaveStreamFromBitmapSource(Image, stream);
                            (await new HttpHasBodyRequestor(HttpMethod.Put, new HttpRequestorConfiguration() { VerboseLogging = true }).SendStreamAsync(result.Url, stream, contentType: result.ContentType)).EnsureSuccessStatusCode();
                            // Reached only after the upload succeeded.
                            HandleSendImageMessage(result.ImageId, result.Url);
                        }
                        catch (Exception e)
                        {
                            CommonLogger.Warn(e, "Upload to oss failed");
                            HandleSendImageFailed();
                        }
                        finally
                        {
                            stream.Close();
                        }
                    });
                },
                ErrorHandler = (ApiErrorMessage error) =>
                {
                    UIHelper.RunInUIThread(() =>
                    {
                        CommonLogger.Warn("PublicImageUploadTokenApi failed to get upload token");
                        HandleSendImageFailed();
                        stream.Close();
                    });
                }
            };

            // The request is registered with the base view model's cleanup list.
            AddToCleanupList(request);

            request.StartRequest();
        }

        private void HandleSendImageMessage(string imageId, string url)
        {
            // The size sent is in design units, not pixels.
            var e = new SendImageMessageEventArgs(imageId, new Size(ImageDesignWidth, ImageDesignHeight));
            SendImageMessageAction?.Invoke(this, e);
#pragma warning disable 4014
            ImageCacheManager.TrySaveImageCache(Image, url, (int)ImageDesignWidth, (int)ImageDesignHeight);
#pragma warning restore 4014
            IsSendingImage = false;
            SendHintText = StringResource.PasteImageHint;
            Image = null;
            // The close event is raised last, after the sending state, hint and image have all
            // been reset.
            CloseImagePopupAction?.Invoke(this, EventArgs.Empty);
        }

        private void HandleSendImageFailed()
        {
            IsSendingImage = false;
            IsSendImageFailed = true;
            SendHintText = StringResource.SendImageFailed;
        }

        public override void Reset()
        {
            // While a send is in progress, the "sending" hint is left unchanged.
            if (!IsSendingImage)
            {
                SendHintText = Image == null ? StringResource.PasteImageHint : StringResource.ViewImageHint;
            }
        }

        public override void Cleanup()
        {
            // The close handler is dropped first. Clearing Image then also resets the design size
            // through its setter.
            CloseImagePopupAction = null;
            Image = null;
            base.Cleanup();
        }

        internal class StringResource
        {
            internal const string PasteImageHint = "Ctrl+V 粘贴图片";

            internal const string ViewImageHint = "请预览效果";

            internal const string IsSendingImage = "正在发送…";

            internal const string SendImageFailed = "发送失败，请重试";
        }
    }
}
