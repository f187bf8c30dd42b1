/*
 * Kinds of keynote pages, as carried in PageProto.Type.
 */
namespace Tutor.Foundation.Const
{
    public enum PageType
    {
        Pdf = 1,
        Image = 2,
        WhitePage = 3,
        ImgAndText = 4,
        Video = 5
    }
}
