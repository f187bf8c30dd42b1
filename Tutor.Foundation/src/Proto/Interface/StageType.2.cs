/*
 * Class stage kinds numbered 0 to 5, with UNKNOWN as the default; IStageProto.Type uses it.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public enum StageType
    {
        UNKNOWN = 0,
        PRECLASS = 1,
        LESSON = 2,
        RECESS = 3,
        QA = 4,
        POSTCLASS = 5
    }
}
