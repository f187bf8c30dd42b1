/*
 * Loads a web app from an address with its IAppBoxInfo, like IAppBoxBrowserService.LoadAppBox. As
 * an ICleanup, it also exposes Cleanup.
 */
using GalaSoft.MvvmLight;
using Tutor.Foundation.Interface;

namespace Tutor.Foundation.Service
{
    public interface IWebAppBrowserService : ICleanup
    {
        /// <summary>
        /// 加载非标准化App URL
        /// </summary>
        /// <param name="path">App的地址</param>
        /// <param name="appBoxInfo"></param>
        void LoadWebApp(string path, IAppBoxInfo appBoxInfo);
    }
}
