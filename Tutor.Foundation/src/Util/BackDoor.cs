/*
 * The contents of backdoor.xml, the debug settings file read by BackDoorConfig. An element left
 * out of the file stays null, and BackDoorConfig then uses its online default.
 */
using System.Xml.Serialization;
using Tutor.Foundation.Util;

namespace Tutor.Foundation.XML
{
    [XmlRoot("BackDoor")]
    public class BackDoor
    {
        public ServerTypeEnum? ServerType { get; set; }

        public bool? CanEnterRoom { get; set; }

        public bool? CanStartClass { get; set; }

        public bool? CanEndClass { get; set; }

        public bool? UsingBackDoorRegex { get; set; }

        public bool? CefDevToolEnable { get; set; }

        public bool? ForceSoftwareRender { get; set; }

        public bool? LogExtraInfo { get; set; }

        public string WebViewServer { get; set; }

        public int? WebViewServerPort { get; set; }

        public string HttpProxy { get; set; }

        public string HttpProxyPort { get; set; }
    }
}
