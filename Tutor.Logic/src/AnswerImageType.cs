/*
 * Lists the answer image kinds, check or cross, each marked right or wrong, with Unknown as the
 * default.
 */
namespace Tutor.Logic
{
    namespace Model
    {
        public enum AnswerImageType
        {
            Unknown,
            CheckRight,
            CheckWrong,
            CrossRight,
            CrossWrong,
        }
    }
}
