/*
 * Keys of services registered more than once in the MVVM Light container.
 */
namespace Tutor.Student.Const
{
    public static class ServiceIdentifier
    {
        // The live page's video loading service (registered by LiveViewModelLocator).
        public const string LivePagesVideoLoadingService = "LivePagesVideoLoadingService";
    }
}
