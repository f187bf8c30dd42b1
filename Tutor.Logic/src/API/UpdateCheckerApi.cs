/*
 * GETs version information for the given product id as VersionInfoVo; the URL is built from that
 * id whenever RequestUrl is read.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class UpdateCheckerApi: BaseGetApi<VersionInfoVo>
    {
        private readonly int _productId;

        public UpdateCheckerApi(int productId)
        {
            _productId = productId;
        }

        protected override string RequestUrl => UrlFactory.GetUpdateCheckerUrl(_productId);
    }
}
