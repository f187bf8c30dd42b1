/*
 * Honour a team holds in a score ranking, sent by the server as an integer.
 */
namespace Tutor.Foundation.Json
{
    public enum TeamHonorType
    {
        None = 0,
        Super = 1,
        Top = 2,
        Mild = 3,
        Best = 4,
    }
}
