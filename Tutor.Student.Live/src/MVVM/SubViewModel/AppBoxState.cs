/*
 * States of the app box, with separate states for a failed download and a failed load.
 */
namespace Tutor.Student.MVVM.SubViewModel
{
    public enum AppBoxState
    {
        NotAvailable,
        Init,
        DownloadFailed,
        LoadingFailed,
        Ready,
        JsReady,
    }
}
