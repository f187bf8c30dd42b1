/*
 * XmlEnum makes XmlSerializer write and read "0", "1" and "2" for these members.
 */
using System.Xml.Serialization;

namespace Tutor.Foundation.Util
{
    public enum ServerTypeEnum
    {
        [XmlEnum("0")] Online,
        [XmlEnum("1")] Dev,
        [XmlEnum("2")] Test,
    }
}
