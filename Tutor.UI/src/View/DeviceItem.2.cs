/*
 * Holds a device's name and GUID as a bindable model, along with one shared default entry whose
 * GUID is "DEFAULT"; IsDefault tells any item apart from that entry by GUID alone.
 */
using GalaSoft.MvvmLight;
using Tutor.Logic.Model;

namespace Tutor.UI.View
{
    public class DeviceItem : BaseModel
    {
        public const int DefaultDeviceIndex = -2;

        private static DeviceItem defaultDeviceitem = null;

        public static DeviceItem Default
        {
            get
            {
                // The default entry is built on first read and then cached, so later reads return
                // the same instance.
                var result = defaultDeviceitem;
                if (null == result)
                {
                    result = new DeviceItem
                                 {
                                     DeviceName = "默认设备",
                                     DeviceGuid = "DEFAULT",
                                 };
                    defaultDeviceitem = result;
                }
                return result;
            }
        }

        private string _deviceName;
        public string DeviceName
        {
            get { return _deviceName; }
            set { Set(() => DeviceName, ref _deviceName, value); }
        }

        private string _deviceGuid;
        public string DeviceGuid
        {
            get { return _deviceGuid; }
            set { Set(() => DeviceGuid, ref _deviceGuid, value); }
        }

        public bool IsDefault
        {
            get
            {
                // An item whose name differs but whose GUID is "DEFAULT" still counts as default,
                // and a null DeviceGuid gives false.
                return string.Equals(Default.DeviceGuid, DeviceGuid);
            }
        }
    }
}
