/*
 * Holds OSS bucket and endpoint names for the test and online environments. Each property picks
 * between them on every read, based on BackDoorConfig.ServerType, so a runtime change of server
 * type takes effect at once. Only TestServer selects the test values; every other server type gets
 * the online ones.
 */
using Tutor.Foundation.Util;

namespace Tutor.Logic.Biz
{
    public static class BizOssConst
    {
        public const string TestBucket = "tutor-live-biz-test";
        public const string TestEndpoint = "oss-cn-beijing.aliyuncs.com";
        public const string TestCdnEndpoint = "content.example";

        public const string OnlineBucket = "tutor-live-biz1-online";
        public const string OnlineEndpoint = "oss-cn-beijing.aliyuncs.com";
        public const string OnlineCdnEndpoint = "content.example";

        public static string Bucket => BackDoorConfig.ServerType == ServerTypeEnum.TestServer ? TestBucket : OnlineBucket;
        public static string EndPoint => BackDoorConfig.ServerType == ServerTypeEnum.TestServer ? TestEndpoint : OnlineEndpoint;
        public static string CdnEndpoint => BackDoorConfig.ServerType == ServerTypeEnum.TestServer ? TestCdnEndpoint : OnlineCdnEndpoint;
    }
}
