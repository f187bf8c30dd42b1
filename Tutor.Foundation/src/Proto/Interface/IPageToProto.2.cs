/*
 * Smallest page contract, only a read-only PageId; IPageStateProto extends it.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IPageToProto
    {
        int PageId { get; }
    }
}
