/*
 * An app box package: its id and the names of its app and configuration archives.
 */
namespace Tutor.Foundation.Interface
{
    public interface IAppBoxInfo
    {
        int AppId { get; }

        string AppUrl { get; }

        string AppConfigUrl { get; }
    }
}
