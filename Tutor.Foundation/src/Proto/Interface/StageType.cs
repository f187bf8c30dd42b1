/*
 * Stage kinds numbered 1 to 5 from PRECLASS to POSTCLASS. 0 is UNKNOWN.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public enum StageType
    {
        UNKNOWN = 0,  // NONE
        PRECLASS = 1,
        LESSON = 2,
        RECESS = 3,
        QA = 4,
        POSTCLASS = 5
    }
}
