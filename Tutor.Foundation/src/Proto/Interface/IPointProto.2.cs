/*
 * Pen point with X and Y coordinates and a width, all settable floats.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IPointProto
    {
        float X { get; set; }

        float Y { get; set; }

        float Width { get; set; }
    }
}
