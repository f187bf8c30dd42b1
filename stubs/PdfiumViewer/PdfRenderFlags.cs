// Stand-in for PdfiumViewer (outside code no registry serves): only the members this project calls.
namespace PdfiumViewer
{
    public enum PdfRenderFlags
    {
        None = 0,
    }
}
