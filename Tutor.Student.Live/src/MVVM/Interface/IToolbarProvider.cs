/*
 * Exposes the current pen type as a read-write property for implementers.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface IToolbarProvider
    {
        Tutor.Foundation.Stroke.PenType CurrentPenType { get; set; }
    }
}
