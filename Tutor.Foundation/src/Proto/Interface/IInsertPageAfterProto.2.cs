/*
 * Argument to ISectionProto.InsertPageAfter: the new page, the page to follow, and a RequestId.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IInsertPageAfterProto
    {
        int CurrentPageId { get; }

        IPageProto Page { get; }

        int RequestId { get; }
    }
}
