// Stand-in for the outside library CurlCLIWrapper: only the members this project calls.
namespace CurlCLIWrapper
{
    public enum ProtocolEnum
    {
        HTTP_1_1
    }
}
