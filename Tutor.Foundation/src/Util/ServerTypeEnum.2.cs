/*
 * Server environments; XmlEnum makes XmlSerializer write them as 0, 1 and 2 instead of their
 * names.
 */
namespace Tutor.Foundation.Util
{
    using System.Xml.Serialization;

    public enum ServerTypeEnum
    {
        [XmlEnum("0")]
        Online,
        [XmlEnum("1")]
        Dev,
        [XmlEnum("2")]
        Test
    }
}
