/*
 * An HttpMessage naming one download source by resource id, with flags for CDN servers and for the
 * last address in a list.
 */
using Tutor.Foundation.Util;

namespace Tutor.Logic.Message
{
    /// <summary>
    /// 下载消息,用于封装下载源
    /// </summary>
    public class DownloadMessage : HttpMessage
    {
        public string ResourceId { get; set; }//resourceId关联平移用
        public bool IsLastServer{ get; set; }//是否是最后一个下载地址
        public bool IsCdnServer { get; set; }

        public DownloadMessage()
        {
        }
    }
}
