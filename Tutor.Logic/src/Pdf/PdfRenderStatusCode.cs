/*
 * Enumerates PDF render outcomes, with Success as zero and each other value naming an error.
 */
namespace Tutor.Logic.Pdf
{
    public enum PdfRenderStatusCode
    {
        Success = 0,
        ConvertImageError = 1,
        ConvertBitMapError = 2,
        ReadCacheFileError = 3,
        ReadPdfFileError = 4,
    }
}
