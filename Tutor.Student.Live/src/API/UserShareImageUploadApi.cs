/*
 * POSTs an image file (FileName, FormKey, MimeType) as multipart form data to the gallery's share
 * upload and hands back the stored image's meta data with its share id.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class UserShareImageUploadApi : BasePostApi<object, GalleryImageMetaWithShareInfoVo>
    {
        public UserShareImageUploadApi() : base(HttpRequestBodyContentType.FormMultiPart)
        {
        }

        protected override string RequestUrl => UrlFactory.FormatUserShareImageUploadUrl();
    }
}
