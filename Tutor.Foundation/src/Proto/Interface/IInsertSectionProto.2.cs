/*
 * Argument to ISectionProto.InsertSubSection: the new section, placed under ParentId after
 * PreviousSiblingId.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IInsertSectionProto
    {
        int ParentId { get; }

        int PreviousSiblingId { get; }

        ISectionProto Section { get; }
    }
}
