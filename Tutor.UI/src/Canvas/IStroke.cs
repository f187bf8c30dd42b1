/* A stroke on the drawing board that carries the id it is known by. */
namespace Tutor.UI.Canvas
{
    public interface IStroke
    {
        long StrokeId { get; set; }
    }
}
