namespace Tutor.Logic.Model
{
    public enum AnswerImageType
    {

        Unknown = 0, // 什么也不显示
        CheckRight = 1, // 正确的 √
        CheckWrong = 2, // 错误的 ×
        CrossRight = 3, // 大√ 对
        CrossWrong = 4, // 大× 错
    }
}
