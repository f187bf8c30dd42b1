/*
 * Describes an object that loads a PDF file through PdfiumViewer and exposes the open document,
 * the rendered page image, the file name and the current page index and type.
 */
using System.Windows.Media;
using PdfiumViewer;

namespace Tutor.Student.MVVM.Interface
{
    public interface IPdfContentProvider
    {
        PdfDocument PdfDocument { get; set; }
        ImageSource PdfContent { get; set; }
        int CurrentPageType { get; set; }
        int PageIndex { get; set; }
        string PdfFileName { get; set; }
        void SetPageResourceId(string id);
        void SetPageIndex(int index);
        PdfDocument LoadPdf(string fileName);
    }
}
