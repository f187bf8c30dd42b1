/*
 * Drives an app box browser. LoadAppBox opens a local path with its IAppBoxInfo, SendBiz passes a
 * BizProto in, and SendStrokePageCreated reports the ids of newly created pages. As an MVVM Light
 * ICleanup, it also exposes Cleanup.
 */
using GalaSoft.MvvmLight;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Proto.CommonProto;

namespace Tutor.Foundation.Service
{
    public interface IAppBoxBrowserService : ICleanup
    {
        /// <summary>
        /// 加载Browser
        /// </summary>
        /// <param name="path">Browser的本地位置</param>
        /// <param name="appBoxInfo"></param>
        void LoadAppBox(string path, IAppBoxInfo appBoxInfo);

        /// <summary>
        /// 发送Biz
        /// </summary>
        /// <param name="biz"></param>
        void SendBiz(BizProto biz);

        /// <summary>
        /// 鼠标手写模式返回 页面新建布局消息
        /// </summary>
        void SendStrokePageCreated(System.Collections.Generic.List<int> ids);
    }
}
