/*
 * Holds one selectable audio/video device as a name plus a GUID string, with change notification
 * going through the base model's Set helper. One shared Default entry stands for the default
 * device. IsDefault compares GUIDs, so any item carrying the same GUID string counts as default.
 */
using System.Linq.Expressions;
using Tutor.Logic.Model;

namespace Tutor.UI.View
{
    public class DeviceItem : BaseModel
    {
        private static DeviceItem defaultDeviceitem;

        public static DeviceItem Default
        {
            get
            {

                if (defaultDeviceitem==null)
                {
                    defaultDeviceitem = new DeviceItem();
                    defaultDeviceitem.DeviceName = "默认设备";
                    defaultDeviceitem.DeviceGuid = "DEFAULT";
                }

                return defaultDeviceitem;
            }
        }

        private string _deviceName;

        public string DeviceName
        {
            get { return _deviceName; }
            set
            {
                this.Set(() => DeviceName, ref _deviceName, value);
            }
        }

        private string _deviceGuid;

        public string DeviceGuid
        {
            get { return _deviceGuid; }
            set
            {
                this.Set(() => DeviceGuid, ref _deviceGuid, value);
            }
        }

        /// <summary>
        /// Reads the shared entry's GUID, so this builds that entry on first use if it does not
        /// exist yet.
        /// </summary>
        public bool IsDefault { get { return string.Equals(Default.DeviceGuid, DeviceGuid); } }

        public const int DefaultDeviceIndex = -2;
    }
}
