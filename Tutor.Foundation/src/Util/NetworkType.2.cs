/*
 * Network kinds with Description texts; members are declared out of order, but the 2G, 3G and 4G
 * members have values equal to their generation digits, and Unkonwn is 0, the default.
 */
namespace Tutor.Foundation.Util
{
    using System.ComponentModel;

    public enum NetworkType
    {
        [Description("2G")]
        SectionGenerationNetwork = 2,
        [Description("4G")]
        FourthGenerationNetwork = 4,
        [Description("3G")]
        ThirdGenerationNetwork = 3,
        [Description("ethernet")]
        Ethernet = 5,
        [Description("wifi")]
        Wifi = 1,
        [Description("unknown")]
        Unkonwn = 0
    }
}
