/*
 * Shows a dialog for the given URL string.
 */
namespace Tutor.Foundation.Service
{
    public interface ILoadH5Service
    {
        void ShowH5Dialog(string url);
    }
}
