/*
 * Stroke actions numbered 1 to 7. No member is 0, the enum's default value.
 */
namespace Tutor.Foundation.Stroke
{
    public enum StrokeType
    {
        Pen = 1, //画笔
        Erase = 2, //橡皮擦
        CleanScreen = 3, //清屏
        Undo = 4,
        Redo = 5,
        EraseStroke = 6,//删除某个笔记
        Lasso = 7, //套索
    }
}
