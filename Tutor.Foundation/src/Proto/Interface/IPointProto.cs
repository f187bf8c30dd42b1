/*
 * One pen point: a float X and Y position and a per-point width.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IPointProto
    {
        float X { get; set; }
        float Y { get; set; }
        float Width { get; set; } //point width
    }
}
