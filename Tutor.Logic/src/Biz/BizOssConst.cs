/*
 * Names the cloud storage bucket and hosts for lesson content, choosing the test bucket only when
 * BackDoorConfig.ServerType is Test.
 */
using Tutor.Foundation;
using Tutor.Foundation.Util;

namespace Tutor.Logic.Biz
{
    public static class BizOssConst
    {
        /// <summary>
        /// Evaluated on every read, so a change of server type applies to the next download.
        /// </summary>
        public static string Bucket => BackDoorConfig.ServerType != ServerTypeEnum.Test ? OnlineBucket : TestBucket;

        public static string EndPoint => "oss-cn-beijing.aliyuncs.com";

        public static string CdnEndpoint => "content-cdn.example";

        public const string TestBucket = "tutor-live-biz-test";
        public const string TestEndpoint = "oss-cn-beijing.aliyuncs.com";
        public const string TestCdnEndpoint = "content-cdn.example";

        public const string OnlineBucket = "tutor-live-biz1-online";
        public const string OnlineEndpoint = "oss-cn-beijing.aliyuncs.com";
        public const string OnlineCdnEndpoint = "content-cdn.example";
    }
}
