/*
 * Network kinds, each tagged with a short Description label such as "wifi". Implicit values run
 * from 0 for Unkonwn to 5 for Ethernet.
 */
using System.ComponentModel;

namespace Tutor.Foundation.Util
{
    public enum NetworkType
    {
        [Description("unknown")]
        Unkonwn,

        [Description("wifi")]
        Wifi,

        [Description("2G")]
        SectionGenerationNetwork,

        [Description("3G")]
        ThirdGenerationNetwork,

        [Description("4G")]
        FourthGenerationNetwork,

        [Description("ethernet")]
        Ethernet
    }
}
