/*
 * Shows a dialog for the given url string.
 */
namespace Tutor.Foundation.Service
{
    public interface ILoadH5Service
    {
        void ShowH5Dialog(string url);
    }
}
