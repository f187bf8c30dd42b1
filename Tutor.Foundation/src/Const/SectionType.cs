/*
 * Kinds of keynote sections, as carried in SectionProto.Type.
 */
namespace Tutor.Foundation.Const
{
    public enum SectionType
    {
        None = 0,
        Quiz = 8,
        Ask = 18,
        Introduce = 19,
        RoleplayingCasting = 20,
        RoleplayingEvaluation = 21
    }
}
