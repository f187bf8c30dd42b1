/*
 * How a speaking score was submitted; the server sends it as a number and the client passes it
 * back unchanged.
 */
namespace Tutor.Foundation.Json
{
    public enum SubmitType
    {
    }
}
