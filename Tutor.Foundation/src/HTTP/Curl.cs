/*
 * Holds the single CurlWrapper that CurlHttpClientHandler sends every request through, created
 * once when the class is initialized, with TLS host and peer checks and automatic decompression
 * switched on.
 */
using System;
using System.Net.Http;
using CurlCLIWrapper;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.HTTP
{
    public static class Curl
    {
        public static CurlWrapper Shared { get; } =
            new Lazy<CurlWrapper>(() =>
            {
                CommonLogger.Info("CurlWrapper init");

                /**
                 * 网络库没有像 Apple 一样提供可以设置自动检测代理的选项，需要自行检测并开启
                 */
                var proxy = BackDoorConfig.HttpProxy + ":" + BackDoorConfig.HttpProxyPort;
                var proxySet = Uri.IsWellFormedUriString(proxy, UriKind.Absolute);
                if (proxySet)
                {
                    CommonLogger.Info("Using proxy: " + proxy);
                }

                return new CurlWrapper(new CurlConfiguration
                {
                    Proxy = proxySet ? proxy : string.Empty,
                    SslVerifyHost = true,
                    SslVerifyPeer = true,
                    AutomaticDecompression = true,
                });
            })
            .Value;
    }
}
