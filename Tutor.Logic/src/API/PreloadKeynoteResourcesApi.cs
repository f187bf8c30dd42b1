/*
 * GETs the current user's keynote preload information as PreloadKeynoteInfoVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class PreloadKeynoteResourcesApi : BaseGetApi<PreloadKeynoteInfoVo>
    {
        protected override string RequestUrl => UrlFactory.FormatPreloadResourcesUrl();
    }
}
