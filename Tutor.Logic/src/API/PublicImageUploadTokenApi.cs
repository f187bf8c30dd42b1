/*
 * GETs a signed upload slot for one public jpg image.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class PublicImageUploadTokenApi : BaseGetApi<ImageOssAuthorizationVo>
    {
        protected override string RequestUrl => UrlFactory.GetPublicImageOssUploadTokenUrl();
    }
}
