/*
 * An object stored in the document database under its integer Id.
 */
namespace Tutor.Foundation.Interface
{
    public interface IHasId
    {
        int Id { get; set; }
    }
}
