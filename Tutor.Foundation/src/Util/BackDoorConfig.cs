/*
 * Loads optional debug and demo settings once, in the static constructor, by deserializing
 * backdoor.xml from the executable folder into a BackDoor object. Any failure logs a message,
 * substitutes an empty BackDoor and sets Exists to false. The public properties read that single
 * shared object and map settings the file leaves unset to fixed defaults, so callers never see a
 * null bool or enum.
 */
using System;
using System.IO;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.XML;

namespace Tutor.Foundation.Util
{
    /// <summary>
    /// 调试/演示信息
    /// </summary>
    public static class BackDoorConfig
    {
        static BackDoorConfig()
        {
            try
            {
                using (var reader = new StreamReader(Path.Combine(FileHelper.GetTutorExecutableFolder(),
                    "backdoor.xml")))
                {
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(BackDoor));
                    BackDoor = (BackDoor)serializer.Deserialize(reader);
                }
                Exists = true;

            }
            catch (Exception)
            {
                Logger.CommonLogger.Info("Use online config");
                BackDoor = new BackDoor();
                Exists = false;
            }
        }

        public static void Destory()
        {

        }

        public static bool Exists { get; set; }

        /// <summary>
        /// Unset means the online server, which matches the fallback path.
        /// </summary>
        public static ServerTypeEnum ServerType => BackDoor.ServerType ?? ServerTypeEnum.Online;

        public static bool CanEnterRoom => BackDoor.CanEnterRoom ?? false;

        public static bool CanStartClass => BackDoor.CanStartClass ?? false;

        public static bool CanEndClass => BackDoor.CanEndClass ?? false;

        public static bool UsingBackDoorRegex => BackDoor.UsingBackDoorRegex ?? false;

        public static bool CefDevToolEnable => BackDoor.CefDevToolEnable ?? false;

        public static bool ForceSoftwareRender => BackDoor.ForceSoftwareRender ?? false;

        public static bool LogExtraInfo => BackDoor.LogExtraInfo ?? false;

        /// <summary>
        /// Unlike the other settings, these strings have no default here, so callers must cope with
        /// whatever BackDoor holds.
        /// </summary>
        public static string WebViewServer => BackDoor.WebViewServer;

        public static int WebViewServerPort => BackDoor.WebViewServerPort ?? 0;

        public static string HttpProxy => BackDoor.HttpProxy;

        public static string HttpProxyPort => BackDoor.HttpProxyPort;

        private static BackDoor BackDoor { get; set; }
    }
}
