/*
 * Shared constants. ProductId can be set at run time and holds TeacherWPF (362) until it is
 * reassigned.
 */
namespace Tutor.Foundation.Util
{
    /// <summary>
    /// 常量
    /// </summary>
  public static class Const
  {
    public const int TeacherWPF = 362;
    public const int StudentWPF = 325;
    public const int AdminWPF = 323;
    public const string DbVersion = "1.1";

    public static int ProductId { get; set; } = TeacherWPF;
  }
}
